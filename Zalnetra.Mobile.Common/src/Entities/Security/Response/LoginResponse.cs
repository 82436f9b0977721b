/*
 * Extends TokenResponse's status, message and token with a refresh token string.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Response
{
    using Zalnetra.Mobile.Common.Entities.Security.Responses;

    public class LoginResponse : TokenResponse
    {
        public string RefreshToken { get; set; }
    }
}
