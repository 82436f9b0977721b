/*
 * Defines ApplicationStatus and the IApplicationContextHelper contract, which holds one user's
 * session state (tokens, user name and name, pin with its failure counters, login times, customer
 * and contract ids, consent and permission flags) and exposes load, save, reset, clear and
 * push-token save operations over that state.
 */
namespace Zalnetra.Mobile.Common
{
    /// <summary>
    /// Members carry no explicit numbers, so Ok is 0 and an unset ApplicationStatus reads as Ok.
    /// </summary>
    public enum ApplicationStatus
    {
        Ok,
        PasscodeRequired,
        PasscodeRequiredAndResetContext,
    }

    public interface IApplicationContextHelper
    {              
        string ZalnetraToken { get; set; }        
        string PushAppToken { get; set; }
        string UserName { get; set; }
        string Name { get; set; }
        string Pin { get; set; }
        int FailPinCount { get; set; }
        int FailLoginAfterIncorrectPinCount { get; set; }
        string NextAllowedLoginDateTime { get; set; }
        string LastLoginDateTime { get; set; }
        int? CustomerLoginId { get; set; }
        int? CustomerId { get; set; }
        bool? IsFairProcessingNoticeAccepted { get; set; }        
        int? ContractId { get; set; }
        bool IsAuthorized { get; set; }
        bool AllowNotifications { get; set; }
        bool? AllowBiometricAuth { get; set; }
        bool? IsTemporaryPasswordChanged { get; set; }
        bool? IsTermsAndConditionsAccepted { get; set; }
        void LoadContext();
        void ResetContext();
        void SaveContext();
        void Clear();
        void SavePushToken();
    }
}
