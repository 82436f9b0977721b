/*
 * Pairs a benefit list with a claim-form list and a prompt text; the empty constructor leaves both
 * lists null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class AvailableBenefitsDto
    {
        public AvailableBenefitsDto()
        {
        }

        public IList<BenefitDto> Benefits { get; set; }

        public IList<ClaimFormDto> ClaimForms { get; set; }

        public string PleaseSelectTheAppropiateClaimFormText{get;set;}
    }
}
