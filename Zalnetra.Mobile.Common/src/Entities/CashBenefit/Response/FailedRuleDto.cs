/*
 * Failed-rule details: a not-able-to-provide text and the list of BenefitSelectedItem entries it
 * covers.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class FailedRuleDto
    {
        public FailedRuleDto()
        {
        }

        public string NotAbleToProvideBenefitText { get; set; }
        public IList<BenefitSelectedItem> SelectedItems { get; set; }
    }
}
