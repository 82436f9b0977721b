using System.ComponentModel;

namespace Zalnetra.Mobile.Common.Enums
{
    /// <summary>
    /// Explicit values jump from 15 to 17, so keep them fixed. The Description text differs from the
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

        RegistrationAccountQuestion = 6,
        RegistrationUserNameQuestion = 7,
        ChangeUsernameAndPassword = 8,
        PasswordExpired = 9,
        VerifyIdentity = 10,
        WebsiteRegistration = 11,
        MobileNumber = 12,
        BirthDate = 13,
        PostCode = 14,
        MembershipNumber = 15,

        [Description("NoDetails")]
        NoDetails = 17
    }
}
