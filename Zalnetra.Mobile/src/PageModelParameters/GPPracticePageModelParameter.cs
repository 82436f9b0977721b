/*
 * Passes the postcode that a GP practice search should start from.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class GPPracticePageModelParameter
    {
        public string SearchFromPostcode { get; set; }
    }
}
