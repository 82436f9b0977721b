/*
 * Request payload whose only field is a refresh token string.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class AccessTokenRequest
    {
        public string RefreshToken { get; set; }
    }
}
