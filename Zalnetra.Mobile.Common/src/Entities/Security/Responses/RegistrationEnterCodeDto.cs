/*
 * Extends TokenResponse's status, message and token with a username.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    public class RegistrationEnterCodeDto : TokenResponse
    {
        public string Username { get; set; }
    }
}
