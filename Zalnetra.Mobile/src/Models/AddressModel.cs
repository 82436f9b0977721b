/*
 * Holds a postal address as separate lines plus a postcode and house numbers; its string form
 * shows only the first line.
 */
namespace Zalnetra.Mobile.Models
{
    public class AddressModel
    {
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public string Postcode { get; set; }
        public string HouseNos { get; set; }

        public override string ToString()
        {
            return AddressLine1;
        }
    }
}
