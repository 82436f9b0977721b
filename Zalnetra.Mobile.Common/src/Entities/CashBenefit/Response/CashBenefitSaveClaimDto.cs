/*
 * Result of saving a claim: the ClaimId, the ClaimTransactionId string that save and bank-details
 * requests also carry, and the NextStep name.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitSaveClaimDto
    {
        public CashBenefitSaveClaimDto()
        {
        }

        public int ClaimId { get; set; }
        public string ClaimTransactionId { get; set; }
        public string NextStep { get; set; }
    }
}
