/*
 * Response payload pairing a token with an upload URL string.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    public class UploadAccessTokenDto
    {
        public string Token { get; set; }

        public string UploadUrl { get; set; }
    }
}
