/*
 * Validates two separate forms on one page: a username change and a password change. Each save
 * command runs its checks and reports the outcome through a bindable flag, either
 * IsInCorrectUsername or IsInCorrectPass. The password check also puts one of the three messages
 * into InfoMsgPass. When the user edits any field of a form after a failed check, that form's flag
 * is cleared, so the error display follows the latest input rather than the earlier attempt.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using System.Text.RegularExpressions;
using Zalnetra.Mobile.Tools;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class LoginDetailsPageModel : BasePageModel
    {
        #region Constants Declaration

        /// <summary>
        /// These are the messages that SavePassClick assigns to InfoMsgPass, one for each of its
        /// three checks, listed in the order the checks run.
        /// </summary>
        public string ERR_CURRENT_PASSS = "Please enter the current password!";
        public string ERR_REGEX_PASSS = "The password does not meet the specified complexity requirements!";
        public string ERR_NOT_EQUALS_PASSS = "Confirm password is incorrect!";

        #endregion
        #region Fields Declaration

        /// <summary>
        /// Becomes true after a failed username check and is bound to the page.
        /// ResetUsernameValidation clears it.
        /// </summary>
        private bool _isInCorrectUsername;
        private string _newUserNameText;
        private string _confirmNewUserNameText;

        private bool _isInCorrectPass;
        private string _currentPassText;
        private string _newPassText;
        private string _confirmNewPassText;
        private string _infoMsgPass;
        #endregion

        #region Public Properties

        public bool IsInCorrectUsername
        {
            get { return _isInCorrectUsername; }
            set
            {
                _isInCorrectUsername = value;
                RaisePropertyChanged(() => IsInCorrectUsername);

            }
        }

        /// <summary>
        /// The setter raises no change notification for the text itself. Its only side effect is to
        /// clear a standing error flag once the user edits after a failed check.
        /// </summary>
        public string NewUserNameText
        {
            get { return _newUserNameText; }
            set
            {
                _newUserNameText = value;
                if (IsInCorrectUsername)
                {
                    ResetUsernameValidation();
                }
            }
        }

        public string ConfirmNewUserNameText
        {
            get { return _confirmNewUserNameText; }
            set
            {
                _confirmNewUserNameText = value;
                if (IsInCorrectUsername)
                {
                    ResetUsernameValidation();
                }
            }
        }

        public bool IsInCorrectPass
        {
            get { return _isInCorrectPass; }
            set
            {
                _isInCorrectPass = value;
                RaisePropertyChanged(() => IsInCorrectPass);
            }
        }

        /// <summary>
        /// Like the other two password inputs, any edit made while IsInCorrectPass is true resets
        /// both the flag and the message.
        /// </summary>
        public string CurrentPassText
        {
            get { return _currentPassText; }
            set
            {
                _currentPassText = value;
                if (IsInCorrectPass)
                {
                    ResetPassValidation();
                }
            }
        }

        public string NewPassText
        {
            get { return _newPassText; }
            set
            {
                _newPassText = value;
                if (IsInCorrectPass)
                {
                    ResetPassValidation();
                }
            }
        }

        public string ConfirmNewPassText
        {
            get { return _confirmNewPassText; }
            set
            {
                _confirmNewPassText = value;
                if (IsInCorrectPass)
                {
                    ResetPassValidation();
                }
            }
        }

        public string InfoMsgPass
        {
            get { return _infoMsgPass; }
            set
            {
                _infoMsgPass = value;
                RaisePropertyChanged(() => InfoMsgPass);
            }
        }
        #endregion

        #region Constructor

        public LoginDetailsPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        #endregion

        #region Username Command Handlers

        private MvxAsyncCommand _saveUserNameCommand;
        public MvxAsyncCommand SaveUserNameCommand =>
            _saveUserNameCommand ??
            (_saveUserNameCommand = new MvxAsyncCommand(async () => await SaveUserNameClick()));

        /// <summary>
        /// Validation runs synchronously before the command completes, and a failed check leaves
        /// IsInCorrectUsername true for the view to show.
        /// </summary>
        private async System.Threading.Tasks.Task SaveUserNameClick()
        {
            ValidateUsername();

            if (IsInCorrectUsername) return;
        }

        #endregion

        /// <summary>
        /// The check runs only when at least one username field has text; if both are null or
        /// empty, the flag keeps its previous value. A new name shorter than 7 characters fails,
        /// and so does one that differs from its confirmation. Example: new "abc" with confirm
        /// "abc" gives 3 &lt; 7, so it is marked incorrect. New null with confirm "x" gives a
        /// lifted null comparison of false, but then null != "x" marks it incorrect.
        /// </summary>
        private void ValidateUsername()
        {
            if (!string.IsNullOrEmpty(NewUserNameText) || !string.IsNullOrEmpty(ConfirmNewUserNameText))
            {
                IsInCorrectUsername = NewUserNameText?.Length < 7;
                // The mismatch test is combined with OR, so a name that is too short stays marked
                // even when both entries match.
                IsInCorrectUsername = IsInCorrectUsername || (NewUserNameText != ConfirmNewUserNameText);
            }

        }
        private void ResetUsernameValidation()
        {
            IsInCorrectUsername = false;
        }

        #region Password Command Handlers

        private MvxAsyncCommand _savePassCommand;
        public MvxAsyncCommand SavePassCommand =>
            _savePassCommand ??
            (_savePassCommand = new MvxAsyncCommand(async () => await SavePassClick()));

        /// <summary>
        /// Acts only when a new or confirm password has been entered. Three checks run in order:
        /// current password present, complexity, then match. The first failure sets the flag and
        /// its message and stops, so only one message is shown at a time.
        /// </summary>
        private async System.Threading.Tasks.Task SavePassClick()
        {

            if (!string.IsNullOrEmpty(NewPassText) || !string.IsNullOrEmpty(ConfirmNewPassText))
            {

                IsInCorrectPass = string.IsNullOrEmpty(CurrentPassText);

                if (IsInCorrectPass)
                {
                    InfoMsgPass = ERR_CURRENT_PASSS;
                    return;
                }

                // True here marks the password as incorrect.
                IsInCorrectPass = FailsPasswordRules(NewPassText);
                if (IsInCorrectPass)
                {
                    InfoMsgPass = ERR_REGEX_PASSS;
                    return;
                }

                // Reached only when the new password has passed the rules. C# string inequality is
                // ordinal, so differences in case count as a mismatch.
                IsInCorrectPass = NewPassText != ConfirmNewPassText;

                if (IsInCorrectPass)
                {
                    InfoMsgPass = ERR_NOT_EQUALS_PASSS;
                    return;
                }
            }
        }

        /// <summary>
        /// Null or empty input counts as a failure. Otherwise the pattern requires at least one
        /// lowercase letter, one uppercase letter and one digit, within 8 to 15 characters of any
        /// kind. Example: "Abcdefg1" has 8 characters with all three classes and passes. "abcdefg1"
        /// lacks an uppercase letter and fails, and any 16-character string fails on length.
        /// </summary>
        private bool FailsPasswordRules(string pass)
        {
            if (!string.IsNullOrEmpty(pass))
            {
                Regex regex = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d).{8,15}$");
                return !regex.Match(pass).Success;
            }
            return true;
        }
        /// <summary>
        /// This writes the backing field directly, so no change notification is raised for
        /// InfoMsgPass here.
        /// </summary>
        private void ResetPassValidation()
        {
            IsInCorrectPass = false;
            _infoMsgPass = string.Empty;
        }
        #endregion
    }
}
