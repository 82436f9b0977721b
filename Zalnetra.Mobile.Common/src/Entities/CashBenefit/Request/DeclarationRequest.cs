/*
 * Carries a claim id, a session id and an upload outcome; UploadReceiptStatus left unset reads as
 * Disabled, its 0 member.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class DeclarationRequest
    {
        public int ClaimId { get; set; }
        public string SessionId { get; set; }
        public UploadReceiptStatus UploadReceiptStatus { get; set; }
        public DeclarationRequest()
        {
        }
    }
}
