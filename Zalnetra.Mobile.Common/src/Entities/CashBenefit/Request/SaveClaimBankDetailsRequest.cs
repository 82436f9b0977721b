/*
 * Submits bank payment details with session and claim transaction ids and the inherited
 * ContractId. Sort code and account number are strings, so leading zeros are kept as entered.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class SaveClaimBankDetailsRequest : Base.BaseContractDto
    {
        public SaveClaimBankDetailsRequest()
        {
        }
        
        public string SessionId { get; set; }
        public string ClaimTransactionId { get; set; }
        public string Sortcode { get; set; }
        public string AccountNumber { get; set; }
        public string AccountName { get; set; } 
    }
}
