/*
 * One display line: its message, bold and telephone-number flags, and LineIndex position;
 * ClaimNotProcessedInformationDto holds a list of these.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitLineDto
    {
        public CashBenefitLineDto()
        {
        }

        public string Message { get; set; }
        public bool IsBold { get; set; }
        public bool IsTelephoneNumber { get; set; }
        public int LineIndex { get; set; }
    }
}
