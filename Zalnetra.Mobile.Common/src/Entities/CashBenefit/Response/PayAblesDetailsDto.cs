/*
 * Adds no members to BaseBankDetails; ClaimBankDetailsDto.PayablesDetails has this type.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class PayAblesDetailsDto : BaseBankDetails
    {
        public PayAblesDetailsDto()
        {
        }
        
    }
}
