/*
 * Changes the account password through the security service. Each of the three input setters
 * refreshes SaveEnabled and clears the error text. SaveOrReturnCommand has two roles, chosen by
 * Saved. Until a change succeeds, it validates the new password and sends the old and new
 * passwords to the service, then shows the reply as either the saved message or an error. Once
 * Saved is true, the same command closes the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using ServiceStatusMessage = Zalnetra.Mobile.Common.RestAPI.ServiceStatusMessage<Zalnetra.Mobile.Common.Entities.Policy.Response.PendingChangeDto>;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class ChangePasswordPageModel : BasePageModel
    {
        private readonly ISecurityClient _securityClient;
        private string _oldPassword;
        private string _newPassword;
        private string _confirmNewPassword;
        private string _errorInfo;
        /// <summary>
        /// Becomes true only after the service reports success and is never reset here, so from
        /// then on the command only closes the page.
        /// </summary>
        private bool _saved;
        private string _savedMessage;
        private ICommand _saveOrReturnCommand;

        public string Description => "Change the Password used for access to the app and your secure area of our website.";

        public string SavedMessage
        {
            get
            {
                return _savedMessage;
            }
            set
            {
                _savedMessage = value;
                RaisePropertyChanged("SavedMessage");
            }
        }
        public string OldPassword
        {
            get
            {
                return _oldPassword;
            }
            set
            {
                _oldPassword = value;
                RaisePropertyChanged("OldPassword");
                RaisePropertyChanged("SaveEnabled");               
                // Clearing on every edit removes a stale message as soon as the user changes any
                // field.
                ClearErrorinfo();
            }
        }
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                _newPassword = value;
                RaisePropertyChanged("NewPassword");
                RaisePropertyChanged("SaveEnabled");
                ClearErrorinfo();
            }
        }
        public string ConfirmNewPassword
        {
            get
            {
                return _confirmNewPassword;
            }
            set
            {
                _confirmNewPassword = value;
                RaisePropertyChanged("ConfirmNewPassword");
                RaisePropertyChanged("SaveEnabled");
                ClearErrorinfo();
            }
        }
        public bool Saved
        {
            get
            {
                return _saved;
            }
            set
            {
                _saved = value;
                RaisePropertyChanged("Saved");
            }
        }
        public bool SaveEnabled
        {
            get
            {                
                // Requires non-whitespace text in all three fields. It does not check that the new
                // passwords match; PasswordValid does that.
                return !string.IsNullOrWhiteSpace(OldPassword) && !string.IsNullOrWhiteSpace(NewPassword) && !string.IsNullOrWhiteSpace(ConfirmNewPassword);
            }
        }
        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            set
            {
                _errorInfo = value;
                RaisePropertyChanged("ErrorInfo");
            }
        }

        public ChangePasswordPageModel(
                IMvxNavigationService navigationService,
                ISecurityClient securityClient
        )
            : base(navigationService)
        {
            PageTitle = "Change Password";
            _securityClient = securityClient;

        }

        public override void ViewAppeared()
        {
            // Raised on appearance so the view re-reads the enabled state from the current values.
            RaisePropertyChanged("SaveEnabled");
            base.ViewAppeared();
        }

        #region Commands
        public ICommand SaveOrReturnCommand
        {
            get
            {
                if (_saveOrReturnCommand == null)
                {
                    // Created once on first read; MvxAsyncCommand awaits the click handler.
                    _saveOrReturnCommand = new MvxAsyncCommand(async () =>
                    {
                        await SaveOrReturnClick();
                    });
                }

                return _saveOrReturnCommand;
            }
        }
        #endregion

        #region Functions

        private async Task SaveOrReturnClick()
        {
            if (!Saved)
            {
                // On a validation failure, ValidHelper's message stays in ErrorInfo and no request
                // is sent.
                if (PasswordValid())
                {                    
                    var changePasswordRequest = new ChangePasswordRequest()
                    {
                        OldPassword = _oldPassword,
                        Password = _newPassword
                    };

                    var result = await ChangePassword(changePasswordRequest);

                    // A null result means the request failed and was already handled in
                    // ChangePassword, so no message is set here.
                    if (result != null)
                    {
                        // The service's Message serves both outcomes: it is shown as the saved
                        // message on success and as the error otherwise.
                        if (result.Success)
                        {
                            Saved = true;
                            SavedMessage = result.Message;
                        }
                        else
                        {
                            ErrorInfo = result.Message;
                        }
                    }
                }
            }
            else
            {
                await _MvxNavigationService.Close(this);
            }
        }


        #region Service calls

        private async Task<PendingChangeDto> ChangePassword(ChangePasswordRequest requestData)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.ChangePassword(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            // A failure is passed to the shared handler and logged, and the null return tells the
            // caller to stop.
            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling ChangePassword:{Message}", response.ResponseMessage);
            return null;
        }
        #endregion

        private bool PasswordValid()
        {
            // Blank new or confirm values fail here without setting any message.
            if (string.IsNullOrWhiteSpace(_newPassword) || string.IsNullOrWhiteSpace(_confirmNewPassword))
            {
                return false;
            }

            string errorMessage;
            // ValidHelper decides validity and supplies the message. Its message replaces
            // ErrorInfo even when the check passes.
            var validStatus = ValidHelper.PasswordValid(_newPassword, _confirmNewPassword, out errorMessage);
            ErrorInfo = errorMessage;
            return validStatus;
        }
        private void ClearErrorinfo()
        {
            ErrorInfo = string.Empty;
        }
        #endregion
    }
}
