/*
 * Top-level confirmation response: a header message plus three sections for not-processed,
 * processed and processing outcomes. Each section is a reference that stays null unless set.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ConfirmationDto
    {
        public ConfirmationDto()
        {
        }

        public string HeaderMessage { get; set; }
        public ClaimNotProcessedInformationDto ClaimNotProcessedInformation { get; set; }
        public ClaimProcessedInformationDto ClaimProcessedInformation { get; set; }
        public ClaimProcessingInformationDto ClaimProcessingInformation { get; set; }
    }
}
