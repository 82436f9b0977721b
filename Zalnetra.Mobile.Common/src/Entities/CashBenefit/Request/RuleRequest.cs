/*
 * Sends a claim id, a step name and the selected items; the constructor creates no list, so
 * SelectedItems stays null until assigned.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class RuleRequest
    {
        public RuleRequest()
        {
        }
        
        public int ClaimId { get; set; }
        public string Step { get; set; }
        public IList<CahsBenefitBenefitItemRequest> SelectedItems { get; set; }
    }
}
