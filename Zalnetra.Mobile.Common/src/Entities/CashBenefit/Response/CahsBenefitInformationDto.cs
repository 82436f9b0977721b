/*
 * Wraps a list of CashBenefitLineDto lines; the constructor leaves Lines null until it is
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CahsBenefitInformationDto
    {
        public CahsBenefitInformationDto()
        {

        }

        public IList<CashBenefitLineDto> Lines { get; set; }
    }
}
