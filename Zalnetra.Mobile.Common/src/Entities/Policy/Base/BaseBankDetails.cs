/*
 * Sortcode, account number and account name, held as strings so leading zeros are kept.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public class BaseBankDetails
    {
        public string Sortcode { get; set; }

        public string AccountNumber { get; set; }

        public string AccountName { get; set; }
    }
}
