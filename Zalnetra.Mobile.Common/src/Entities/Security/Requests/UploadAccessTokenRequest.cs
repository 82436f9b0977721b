/*
 * Request payload pairing an integer customer id with a transaction id string.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class UploadAccessTokenRequest
    {
        public int CustomerId { get; set; }

        public string TransactionId { get; set; }
    }
}
