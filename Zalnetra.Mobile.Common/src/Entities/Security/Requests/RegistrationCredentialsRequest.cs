/*
 * Registration step payload that adds a username, a password and a two-factor opt-in flag to the
 * fields inherited from BaseRegistrationRequest.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    using Zalnetra.Mobile.Common.Entities.Security.Requests.Base;

    public class RegistrationCredentialsRequest : BaseRegistrationRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public bool TwoFactorAuthentication { get; set; }
    }
}
