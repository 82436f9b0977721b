/*
 * Lets a user replace a temporary password. It validates the two entered fields locally, checks
 * connectivity, and then submits the new password through the security client. Typing into either
 * field clears the displayed error, and validation failures appear in an alert. A successful
 * server response either returns to login, shows a server message, or stores the new tokens and
 * goes to the landing page. Offline state and failed requests lead to their own pages.
 */
using System;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.SecureSettings;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class ChangeTemporaryPasswordPageModel : BasePageModel
    {
        private readonly ISecurityClient _securityClient;
        private readonly ISecureSettingsManager _settingsManager;

        private Command _changePasswordCommand;
        private Command _helpCommand;
        private int? _customerLoginId;
        private string _accessToken;
        private string _newPassword;
        private string _confirmNewPassword;
        private string _errorMessage;

        public ChangeTemporaryPasswordPageModel(
            IMvxNavigationService mvxNavigationService,
            ISecurityClient securityClient,
            ISecureSettingsManager settingsManager) : base(mvxNavigationService)
        {
            ErrorMessage = String.Empty;
            _securityClient = securityClient;
            _settingsManager = settingsManager;
        }

        #region Command

        /// <summary>
        /// Both commands are built once on first read. The change handler is async void, so Execute
        /// returns before the request completes.
        /// </summary>
        public ICommand ChangePasswordCommand => _changePasswordCommand ?? (_changePasswordCommand = new Command(x => { ExecuteChangePasswordCommand(); }));

        public ICommand HelpCommand => _helpCommand ?? (_helpCommand = new Command(x => { ExecuteHelpCommand(); }));

        #endregion

        #region Properties

        /// <summary>
        /// This property and CustomerLoginId can be written from outside but read only inside this
        /// class.
        /// </summary>
        public string AccessToken
        {
            private get => _accessToken;
            set
            {
                _accessToken = value;
            }
        }
        public int? CustomerLoginId
        {
            private get => _customerLoginId;
            set
            {
                _customerLoginId = value;
            }
        }

        public string NewPassword
        {
            set
            {
                _newPassword = value;
                RaisePropertyChanged(() => NewPassword);

                // Only a non-empty value clears the error; emptying the field leaves the error in
                // place.
                if (!string.IsNullOrEmpty(value))
                {
                    ResetErrorMessage();
                }
            }
            get => _newPassword;
        }

        public string ConfirmNewPassword
        {
            set
            {
                _confirmNewPassword = value;
                RaisePropertyChanged(() => ConfirmNewPassword);

                if (!string.IsNullOrEmpty(value))
                {
                    ResetErrorMessage();
                }
            }
            get => _confirmNewPassword;
        }

        public string ErrorMessage
        {
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
            get => _errorMessage;
        }

        #endregion

        /// <summary>
        /// Checks run in order and the first match wins. The first branch needs all three problems
        /// at once: "abc" against "abd" has no digit, does not match and is 3 long, so it gets the
        /// combined message. "abc1" typed twice matches, so it falls to the weak branch for being
        /// under 8. "abcdefg1" with a different confirmation passes length and content, so it gets
        /// the mismatch message.
        /// </summary>
        protected async void ExecuteChangePasswordCommand()
        {
            if (!IsValidPassword(_newPassword) && _newPassword != _confirmNewPassword && (_newPassword?.Length ?? 0) < 8)
            {
                // Messages are written to the backing field, not to ErrorMessage, so no change
                // notification is raised. The text reaches the user only through the alert at the
                // end.
                _errorMessage =
                    "The password you have entered cannot be used as it is considered to be too weak and easily guessable. Please choose a different password. New password fields do not match.";
            }
            else if ((_newPassword?.Length ?? 0) < 8 || !IsValidPassword(_newPassword))
            {
                _errorMessage =
                    "The password you have entered cannot be used as it is considered to be too weak and easily guessable. Please choose a different password.";
            }
            else if (_newPassword != _confirmNewPassword)
            {
                _errorMessage = "New password fields do not match. ";
            }
            else if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                NavigateToOfflinePage();
                return;
            }
            else
            {
                await _BusyManager.SetBusy();

                // NewPassword returns the same value checked above. The confirmation field is not
                // sent.
                var changePasswordRequest = new ChangeTempPasswordRequest()
                {
                    Password = NewPassword
                };

                var response = await _securityClient.ChangeTemporaryPassword(changePasswordRequest);

                if (response.DidSucceed)
                {
                    // Busy is cleared on success here; any failed response clears it below and
                    // goes to the error page.
                    await _BusyManager.SetUnBusy();

                    var tokenResponse = response.Entity;

                    // A null entity on success leaves the user on this page with no message.
                    if (tokenResponse != null)
                    {
                        // If there is nothing in tokenForPasswordReset.Message and there is nothing in tokenForPasswordReset.RefreshToken then
                        // navigate to LoginPage and display a message that the login details have expired

                        if (string.IsNullOrWhiteSpace(tokenResponse.Message) &&
                            string.IsNullOrWhiteSpace(tokenResponse.RefreshToken))
                        {
                            await _MvxNavigationService.Navigate<LoginPageModel>();

                            AlertHelper.ErrorDisplayAlert(
                                "Your login details have expired since you last logged in. Please enter your username and password to login",
                                AlertType.Error);
                            return;
                        }

                        // If there is something in tokenForPasswordReset.Message and nothing in tokenForPasswordReset.RefreshToken then
                        // do not navigate to the LandingPage just show a message box with the error message and stay on the ChangeTemporaryPasswordPage

                        if (!string.IsNullOrWhiteSpace(tokenResponse.Message))
                        {
                            // Message and RefreshToken are not exclusive. When both are present,
                            // the info alert shows and navigation to the landing page still
                            // follows.
                            AlertHelper.ErrorDisplayAlert(tokenResponse.Message, AlertType.Info);
                        }

                        // If there is something in tokenForPasswordReset.RefreshToken then we know that the password has been changed and we can navigate to the
                        // LandingPage

                        if (!string.IsNullOrWhiteSpace(tokenResponse.RefreshToken))
                        {
                            // Only RefreshToken's presence is checked. Token is stored as
                            // returned, together with the refresh token.
                            ApplicationContext.AccessToken = tokenResponse.Token;
                            ApplicationContext.AppRefreshToken = tokenResponse.RefreshToken;

                            await NavigateToLandingPage();
                        }
                    }
                }
                else
                {
                    await _BusyManager.SetUnBusy();

                    NavigateToErrorPage();
                }

                // Returning here means the alert below runs only for the three local validation
                // failures.
                return;
            }

            await App.Current.MainPage.DisplayAlert("Information", _errorMessage, "Close");
        }

        protected void ExecuteHelpCommand()
        {
            // The alert is not awaited, so the method returns without waiting for it to close.
            App.Current.MainPage.DisplayAlert("Information",
                "Your password must be a minimum of 8 characters long and contain at least 1 uppercase letter, 1 lowercase letter and 1 numeric character.",
                "Close");
        }

        #region CallBacks

        /// <summary>
        /// Busy is cleared without being awaited before the error page opens.
        /// </summary>
        private void OnErrorChangePassword(Exception exception)
        {
            _BusyManager.SetUnBusy();

            NavigateToErrorPage();
        }

        #endregion

        #region Password Validation

        /// <summary>
        /// Only ASCII a–z and A–Z count; letters such as 'é' do not.
        /// </summary>
        static bool IsLetter(char c)
        {
            return c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z';
        }
        static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }
        /// <summary>
        /// A valid password is non-blank and holds at least one ASCII letter and one ASCII digit.
        /// Length is checked by the caller, and letter case is not examined. For example,
        /// "Password1" passes, "password" fails for lack of a digit, and "12345678" fails for lack
        /// of a letter.
        /// </summary>
        static bool IsValidPassword(string password)
        {
            if (string.IsNullOrWhiteSpace(password) || !password.Any())
            {
                return false;
            }
            else if (password.Any(c => IsLetter(c)))
            {
                return password.Any((c) => IsDigit(c));
            }
            else
            {
                return false;
            }
        }

        #endregion

        private void ResetErrorMessage()
        {
            // Set through the property so the bound view is notified.
            this.ErrorMessage = string.Empty;
        }
    }
}
