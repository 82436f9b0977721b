/*
 * Request DTO that adds a BenefitId to the ContractId inherited from BaseContractDto.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class DentalPrivateVsNhsQuestionRequest : Base.BaseContractDto
    {
        public DentalPrivateVsNhsQuestionRequest()
        {
        }

        public int BenefitId { get; set; }
    }
}
