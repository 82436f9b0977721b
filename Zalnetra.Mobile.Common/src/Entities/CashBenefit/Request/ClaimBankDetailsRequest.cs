/*
 * Request DTO whose only data is the ContractId inherited from BaseContractDto.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class ClaimBankDetailsRequest : Base.BaseContractDto
    {
        public ClaimBankDetailsRequest()
        {
        }
    }
}
