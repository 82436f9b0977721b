/*
 * Request DTO that adds a SessionId string to the inherited ContractId.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class SaveClaimantInfoRequest : Base.BaseContractDto
    {
        public SaveClaimantInfoRequest()
        {
        }

        public string SessionId { get; set; }
    }
}
