/*
 * Request payload pairing a refresh token with an integer action identifier.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class LoginPinOrBiometricRequest
    {
        public string RefreshToken { get; set; }

        public int ActionId { get; set; }
    }
}
