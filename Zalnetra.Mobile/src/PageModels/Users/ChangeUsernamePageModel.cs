/*
 * Lets the user type a new username twice and submit it through the security client, then shows
 * the server's message and turns the single command into a close action. Each field edit refreshes
 * SaveEnabled and clears ErrorInfo, so an old error goes away while typing. The command first
 * checks both entries with ValidHelper.UsernameValid and then calls ChangeUsername. Only a
 * returned entity with Success set marks the page as saved; any other result leaves the page open
 * for another try.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using ServiceStatusMessage = Zalnetra.Mobile.Common.RestAPI.ServiceStatusMessage<Zalnetra.Mobile.Common.Entities.Policy.Response.PendingChangeDto>;

namespace Zalnetra.Mobile.PageModels.Users
{
    /// <summary>
    /// Changes the username; after a successful save the same button closes the page.
    /// </summary>
    public class ChangeUsernamePageModel : BasePageModel
    {
        private readonly ISecurityClient _securityClient;
        private string _newUsername;
        private string _confirmNewUsername;
        private string _errorInfo;
        /// <summary>
        /// Set only after a successful change; from then on the command closes the page instead of
        /// saving.
        /// </summary>
        private bool _saved;
        private string _savedMessage;
        private ICommand _saveOrReturnCommand;

        public string Description => "Change the Username used for access to the app and your secure area of our website.";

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
        public string NewUsername
        {
            get
            {
                return _newUsername;
            }
            set
            {
                _newUsername = value;
                RaisePropertyChanged("NewUsername");
                RaisePropertyChanged("SaveEnabled");
                // Runs after the change notifications, so ErrorInfo becomes an empty string on
                // every edit.
                ClearErrorinfo();
            }
        }
        public string ConfirmNewUsername
        {
            get
            {
                return _confirmNewUsername;
            }
            set
            {
                _confirmNewUsername = value;
                RaisePropertyChanged("ConfirmNewUsername");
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
                // Only requires both fields to be filled; the matching and format rules run in
                // UsernameValid.
                return !string.IsNullOrWhiteSpace(NewUsername) && !string.IsNullOrWhiteSpace(ConfirmNewUsername);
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

        public ChangeUsernamePageModel(
                IMvxNavigationService navigationService,
                ISecurityClient securityClient
        )
            : base(navigationService)
        {
            PageTitle = "Change Username";
            _securityClient = securityClient;
          
        }

        public override void ViewAppeared()
        {
            // Raised here so the button state matches whatever the fields hold when the page is
            // shown.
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
                    // Created on first read and reused; MvxAsyncCommand awaits the click handler.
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
            // Example: with "anna" in both fields, the first tap saves and sets Saved to true, and
            // the next tap closes the page.
            if (!Saved)
            {
                // When validation fails, no call is made and ErrorInfo already holds the
                // validation message.
                if (UsernameValid())
                {                    
                    var result = await ChangeUsername(_newUsername);

                    // A returned entity with Success false counts as a failure, and its Message is
                    // shown as the error.
                    if (result != null && result.Success)
                    {
                        Saved = true;
                        // SavedMessage comes from the server response, not from a fixed text.
                        SavedMessage = result.Message;
                    }
                    else
                    {
                        // A failed call gives null, which clears ErrorInfo; the failure alert
                        // comes from ChangeUsername.
                        ErrorInfo = result?.Message;
                    }
                }
            }
            else
            {
                // Reached only after a successful save, since this class only ever sets Saved to
                // true.
                await _MvxNavigationService.Close(this);
            }
        }

        #region Service calls

        private async Task<PendingChangeDto> ChangeUsername(string username)
        {
            // Unlike the other pages, errors here show a fixed alert rather than
            // ValidateFailedServiceRequest.
            try
            {
                await _BusyManager.SetBusy();
                var response = await _securityClient.ChangeUsername(username);
                // On the normal path busy is cleared before the result is checked, so it is
                // cleared for both success and failure responses.
                await _BusyManager.SetUnBusy();

                if (response.DidSucceed)
                {
                    return response.Entity;
                }
                // The response's own message goes only to the log; the user sees this fixed text.
                AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
                _Logger.Error("Error calling ChangeUsername:{Message}", response.ResponseMessage);

            }
            catch (Exception ex)
            {
                // If the call throws, the busy state is cleared here and null is returned.
                await _BusyManager.SetUnBusy();
                _Logger.ErrorException("Failed to update username", ex);
            }

            // Reached after a failed response or an exception, so the caller gets null in both
            // cases.
            return null;
        }

     

        #endregion
        private bool UsernameValid()
        {
            string errorMessage;
            // Both entries go to the helper, which returns its message through errorMessage.
            var validStatus = ValidHelper.UsernameValid(_newUsername, _confirmNewUsername, out errorMessage);
            // Set on success too, so a valid result clears any earlier message.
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
