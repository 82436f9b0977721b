/*
 * Shared status enums: a receipt upload outcome, where Disabled is 0 and therefore the value of an
 * unset field, and explicitly numbered response statuses.
 */
namespace Zalnetra.Mobile.Common
{
    public enum UploadReceiptStatus
    {
        Disabled = 0,
        Successful = 1,
        Failed = 2,
        Skipped = 3
    }

    /// <summary>
    /// Numbers skip 4–6, 10, 14–15 and 18–21, and 0 is not a member, so a default value matches no
    /// named status.
    /// </summary>
    public enum ResponseStatus
    {
        Success = 1,
        TwoFactorAuthentication = 2,
        AccessRestricted = 3,
        UsernameOrPasswordIsIncorrect = 7,
        AccountIsLocked = 8,
        PasswordExpired = 9,
        AccountHasBeenLocked = 11,
        PinHasExpired = 12,
        PinIsIncorrect = 13,
        CustomerIsNotPerson = 16,
        PolicyNotFound = 17,
        RefreshTokenExpired = 22,
        ChangePasswordRequired = 23,
    }
}
