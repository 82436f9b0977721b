/*
 * Passes a username, a VereficationModeEnum mode and a two-factor flag to a page.
 */
using Zalnetra.Mobile.Common.Enums;

namespace Zalnetra.Mobile.PageModelParameters
{
    public class RegisterAndSetCredentialsParam
    {
        public string Username { get; set; }
        public VereficationModeEnum Mode { get; set; }
        public bool TwoFA { get; set; }

    }
}
