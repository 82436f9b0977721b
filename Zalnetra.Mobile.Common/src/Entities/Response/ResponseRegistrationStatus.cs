/*
 * Registration outcomes numbered explicitly and without gaps from 1 to 18, so reordering members
 * keeps every integer value.
 */
namespace Zalnetra.Mobile.Common.Entities.Response
{
    /// <summary>
    /// No member has value 0, so a default-initialised ResponseRegistrationStatus matches none of
    /// the named outcomes.
    /// </summary>
    public enum ResponseRegistrationStatus
    {
        Success = 1,
        AlreadyRegistered = 2,
        InvalidCustomerId = 3,
        InvalidCustomer = 4,
        InvalidCustomerPolicy = 5,
        InvalidCustomerDetails = 6,
        DpaAttemptsExceeded = 7,
        InvalidPin = 8,
        PinAttemptsExceeded = 9,
        UsernameStrengthTooWeak = 10,
        UsernameAlreadyInUse = 11,
        PasswordStrengthTooWeak = 12,
        PasswordNotComplexEnough = 13,
        PasswordNotDifferentToUsername = 14,
        NotRegistered = 15,
        AccountLocked = 16,
        NoContactDetailsSendCode = 17,
        NoContactDetailsSendUsername = 18
    }
}
