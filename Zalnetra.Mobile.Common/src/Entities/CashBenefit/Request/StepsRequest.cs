/*
 * Asks for step progress with nullable claim contract and claim ids, null when unset, plus the
 * current step name and inherited ContractId.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class StepsRequest : Base.BaseContractDto
    {
        public int? ClaimContractId { get; set; }
        public int? ClaimId { get; set; }
        public string CurrentStep { get; set; }
        public StepsRequest()
        {
        }
    }
}
