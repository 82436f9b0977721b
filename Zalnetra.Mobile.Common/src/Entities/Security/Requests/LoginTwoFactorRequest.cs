/*
 * Request payload carrying the PIN string entered for a two-factor login.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class LoginTwoFactorRequest
    {
        public string Pin { get; set; }
    }
}
