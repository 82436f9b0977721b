/*
 * Abstract base that gives many request and response DTOs one shared integer ContractId.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Base
{
    public abstract class BaseContractDto
    {
        public int ContractId { get; set; }

        protected BaseContractDto()
        {
        }
    }
}
