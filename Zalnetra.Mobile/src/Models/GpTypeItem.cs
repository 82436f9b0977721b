/*
 * Maps a nullable practice type id to a display label: null gives null, 1 gives "NHS GP", 2 gives
 * "Private GP", and any other id, e.g. 7, gives "UNKNOWN".
 */
namespace Zalnetra.Mobile.Models
{
    public class GpTypeItem
    {
        public int? PracticeTypeId { get; set; }

        public string DisplayName
        {
            get
            {
                switch (PracticeTypeId)
                {
                    case null:
                        return null;
                    case 1:
                        return "NHS GP";
                    case 2:
                        return "Private GP";
                    default:
                        return "UNKNOWN";
                }
            }
        }
    }
}
