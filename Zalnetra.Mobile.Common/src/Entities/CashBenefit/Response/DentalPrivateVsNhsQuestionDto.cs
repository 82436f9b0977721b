/*
 * Response holding the dental question text and the list of BenefitDto entries given as target
 * benefits.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class DentalPrivateVsNhsQuestionDto
    {
        public DentalPrivateVsNhsQuestionDto()
        {
        }

        public string QuestionText { get; set; }
        public IList<BenefitDto> TargetBenefits { get; set; }
    }
}
