/*
 * Request DTO that adds a free-form Step string to the inherited ContractId.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class ClaimDetailsRequest : Base.BaseContractDto
    {
        public ClaimDetailsRequest()
        {
        }
        
        public string Step { get; set; } 
    }
}
