using System.ComponentModel;

namespace Zalnetra.Mobile.Common.Enums
{
    /// <summary>
    /// Explicit values jump from 5 to 17, so keep them fixed. The Description text differs from the
    /// member names.
    /// </summary>
    public enum VereficationModeEnum
    {
        [Description("Login")]
        TwoFA = 1,

        [Description("Forgotten Username")]
        ForgottenUsername = 2,

        [Description("Forgotten Password")]
        ForgottenPassword = 3,

        [Description("Forgotten Username and Password")]
        ForgottenUP = 4,

        [Description("Register")]
        Registration = 5,

        [Description("NoDetails")]
        NoDetails = 17
    }
}
