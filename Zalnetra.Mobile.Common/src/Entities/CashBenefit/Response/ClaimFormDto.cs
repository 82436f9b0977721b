/*
 * Lists a form by its string DocumentIdentifier, the same field name as on
 * DownloadClaimFromRequest, with display text.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class ClaimFormDto
    {
        public ClaimFormDto()
        {
        }

        public string DocumentIdentifier { get; set; }
        public string DisplayText { get; set; }
    }
}
