/*
 * Section shown when a claim is not processed: formatted message lines, date and amount field
 * labels and the failed rules.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ClaimNotProcessedInformationDto
    {
        public ClaimNotProcessedInformationDto()
        {
        }

        public IList<CashBenefitLineDto> Messages { get; set; }
        public string DateField { get; set; }
        public string AmountField { get; set; }
        public FailedRuleDto FailedRules { get; set; }
    }
}
