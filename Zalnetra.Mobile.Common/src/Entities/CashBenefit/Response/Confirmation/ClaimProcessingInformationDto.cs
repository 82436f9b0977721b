/*
 * Section shown while a claim is processing: a header plus nested claim form and contact objects,
 * each null unless set.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ClaimProcessingInformationDto
    {
        public ClaimProcessingInformationDto()
        {
        }

        public ConfirmationClaimFormDto ClaimForm { get; set; }
        public ConfirmationContactDto Contact { get; set; }
        public string HeaderMessage { get; set; }
    }
}
