/*
 * Identifies a claim by ClaimId plus a Step string, with no ContractId because it does not derive
 * from BaseContractDto.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class ConfirmationRequest
    {
        public ConfirmationRequest()
        {
        }
        
        public int ClaimId { get; set; }
        public string Step { get; set; }
    }
}
