/*
 * Runs the sign-in screen. Username and password are bound to properties, and the login button is
 * enabled only when both are filled in and any lockout time has passed. Initialize restores the
 * default brand and fetches the session configuration in the background to set the target
 * environment. The login command checks connectivity and whether the app is blocked, resets the
 * stored context, and calls the security client off the UI thread. HandleLoginResponse then stores
 * tokens and navigates according to the returned status: landing page, temporary-password change,
 * two-factor verification, or an alert.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Xamarin.Forms;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.PageModels.Users.Forgotten;
using Zalnetra.Mobile.Services.UnavailableService;
using Zalnetra.Mobile.Tools;

namespace Zalnetra.Mobile.PageModels
{
    public class LoginPageModel : BasePageModel
    {
        #region Constructor

        public LoginPageModel(IMvxNavigationService mvxNavigationService, ISecurityClient securityClient, IUnavailableService unavailableService) : base(mvxNavigationService)
        {
            _securityClient = securityClient;
            _unavailableService = unavailableService;
        }
        #endregion Constructor

        #region Protected Fields

        private ICommand _goToSignUpCommand;

        private ICommand _loginCommand;

        private ICommand _aboutCommand;

		private ICommand _forgottenCommand;

        private ISecurityClient _securityClient;
        private IUnavailableService _unavailableService;

        #endregion Protected Fields
        #region Public Properties

        /// <summary>
        /// Reflects the global RemoteServiceSettings.UseMockedService flag, so the view can show
        /// when mocked services are in use.
        /// </summary>
        public bool MockedRemoteServiceBeingUsed => RemoteServiceSettings.UseMockedService;

        /// <summary>
        /// The sign-in entry point is hidden, since this page is the sign-in page.
        /// </summary>
        public override bool IsSignInVisible => false;

        public ICommand AboutCommand => _aboutCommand ?? (_aboutCommand = new Command(async (x) => await ExecuteAboutCommand()));

		/// <summary>
		/// Wraps an async void method, so the command returns before the login finishes.
		/// </summary>
		public ICommand LoginCommand => _loginCommand ?? (_loginCommand = new Command((x) => ExecuteLoginCommand()));

		public ICommand GoToSignUpCommand => _goToSignUpCommand ?? (_goToSignUpCommand = new Command(async (x) => await ExecuteGoToSignUpCommand()));

		public ICommand ForgottenCommand => _forgottenCommand ?? (_forgottenCommand = new Command(async (x) => await ExecuteForgottenCommand()));

		public string Password {
			get { return _password; }
			set {
                _password = value;
                RaisePropertyChanged("Password");
                // Any change of credentials re-evaluates whether the login button may be enabled.
                RaisePropertyChanged("IsLoginButtonEnabled");
            }
		}

		public string UserName {
			get { return _userName; }
			set {
                _userName = value;
                RaisePropertyChanged("UserName");
                RaisePropertyChanged("IsLoginButtonEnabled");
            }
		}

		public bool IsLoginButtonEnabled {
			get {
				// Example: with both fields filled but NextAllowedLoginDateTime still in the
				// future, this returns false.
				return AreCredentialsInserted() && IsLoginAllowed();
			}
			set {
				// The assigned value is not stored; setting this property only re-raises its
				// change notification.
				RaisePropertyChanged("IsLoginButtonEnabled");
			}
		}

		public string ErrorMessage {
			get { return _errorMessage; }
			set {
				_errorMessage = value;
				RaisePropertyChanged("ErrorMessage");
			}
		}

		#endregion Public Properties
		#region Overrides
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Re-evaluated on every appearance, because a login lockout may have expired while the
            // page was hidden.
            this.RaisePropertyChanged("IsLoginButtonEnabled");
        }
        public override Task Initialize()
        {
			// Start from the very beginning, and get our original generic branded app.
            _brandingService.UseDefautBrand();
            // Not awaited, so Initialize continues at once. A null config leaves TargetEnvironment
            // unchanged, and exceptions are reported through App Center Crashes.
            Task.Run(async () => {
                try {
                    SessionConfigModel config = await _unavailableService.GetSessionConfigAsync(_MvxNavigationService, false);
                    if (config != null) {
                        TargetEnvironment = config.Environment;
                    }
                } catch (Exception ex) {
                    Crashes.TrackError(ex);
                }
            });
            return base.Initialize();
        }
		#endregion Overrides
		#region Actions
		protected async void ExecuteLoginCommand()
		{
                // The enabled state is checked again at execution time; when login is not allowed,
                // the password field is cleared instead.
                if (IsLoginButtonEnabled) {
                    if (!CrossConnectivity.Current.IsConnected) {
                        base.NavigateToOfflinePage();
                        return;
                    }
                    // A blocked app goes to the error page without calling the server.
                    if (ApplicationContext.IsAppBlocked()) {
                        base.NavigateToErrorPage();
                    } else {
                        // The stored context is cleared and saved before credentials are sent.
                        ResetContext();

                        var userCredentials = new UserCredentials {
                            Username = _userName,
                            Password = _password
                        };

                        var pushToken = ApplicationContext.PushAppToken;

                        await _BusyManager.SetBusy();

                       // The client call runs on the thread pool. Only a result with both
                       // DidSucceed and HasEntity is treated as a login answer; anything else
                       // shows the generic alert.
                       ServiceStatusMessage<LoginResponse> response = await Task.Run(() => _securityClient.Login(userCredentials));

                        if (response.DidSucceed && response.HasEntity) {
                            await this.HandleLoginResponse(response.Entity);
                        } else {
                            AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
                        }
                        // Lowered only after HandleLoginResponse, including any navigation it
                        // awaits, has completed.
                        await _BusyManager.SetUnBusy();
                    }
                } else {
                    ResetPassword();
                }
		}

		protected async Task ExecuteAboutCommand()
		{
			await _MvxNavigationService.Navigate<AboutPageModel>();
		}

		protected async Task ExecuteGoToSignUpCommand()
		{
			// Registration needs a connection, so offline users are sent to the offline page
			// first.
			if (!CrossConnectivity.Current.IsConnected) {
				base.NavigateToOfflinePage();
                return;
			}
			var parameter = new SignUpParameter {
				Mode = VereficationModeEnum.Registration
			};
			await _MvxNavigationService.Navigate<SignUpPageModel, SignUpParameter>(parameter);
		}

		protected async Task ExecuteForgottenCommand()
		{
			await _MvxNavigationService.Navigate<ForgotUsernameOrPasswordPageModel>();
		}

		private bool IsLoginAllowed()
		{
			// Example: with a next-allowed time of 10:05 UTC and a current time of 10:03 UTC, this
			// returns false; with no time stored, login is allowed.
			if (ApplicationContext.NextAllowedLoginDateTime != null) {
				return ApplicationContext.NextAllowedLoginDateTime < DateTime.UtcNow;
			}
			return true;
		}

		private bool AreCredentialsInserted()
		{
			// Both fields must be non-null and non-empty; whitespace counts as entered.
			return !String.IsNullOrEmpty(UserName) && !String.IsNullOrEmpty(Password);
		}

		private void OnErrorLogin(Exception exception)
		{
			_BusyManager.SetUnBusy();
			NavigateToErrorPage();
		}

		private void ResetPassword()
		{
			Password = String.Empty;
		}

		private void ResetErrorMessage()
		{
			ErrorMessage = String.Empty;
		}

		private async Task HandleLoginResponse(LoginResponse response)
		{
            // CustomerId is set to -1 before any branch, including the alert branch.
            ApplicationContext.CustomerId = -1;
			switch (response.Status) {
				// Status 1 is the only case that stores the refresh token as well as the access
				// token.
				case 1:
					ValidateCurrentSecureSettingsForUsername();
					ApplicationContext.AppRefreshToken = response.RefreshToken;
					ApplicationContext.AccessToken = response.Token;
					await NavigateToLandingPage();
					break;
				// Status 23 stores only the access token and opens the change-password page.
				case 23:
					ValidateCurrentSecureSettingsForUsername();
					ApplicationContext.AccessToken = response.Token;
					await NavigateToChangePassword();
					break;
				// Status 2 stores only the access token and starts two-factor verification through
				// SendByMethodPageModel.
				case 2:
					ValidateCurrentSecureSettingsForUsername();
					ApplicationContext.AccessToken = response.Token;
					await NavigateToTwoFactorAuth();
					break;
				// Any other status shows the server's message in an alert and stays on this page.
				default:
					await App.Current.MainPage.DisplayAlert("Error", response.Message, "OK");
					break;
			}
		}

		private async Task NavigateToTwoFactorAuth()
		{
			var parameter = new SendByDetailsParameter {
				Mode = VereficationModeEnum.TwoFA
			};
			await _MvxNavigationService.Navigate<SendByMethodPageModel, SendByDetailsParameter>(parameter);
		}

		private async Task NavigateToChangePassword()
        {
            await _MvxNavigationService.Navigate<ChangeTemporaryPasswordPageModel>();
        }

        private void ResetContext()
        {
            // Resets, clears, then saves the application context, in that order, so the emptied
            // state is persisted.
            ApplicationContext.ResetContext();	
            ApplicationContext.Clear();
			ApplicationContext.SaveContext();
        }

        private void ValidateCurrentSecureSettingsForUsername() {
            // UserName is non-empty here, because HandleLoginResponse is reached only when the
            // button's credential check passed. A different username, compared case-insensitively,
            // resets the stored context before the new name is saved.
            if(!UserName.Equals(ApplicationContext.UserName, StringComparison.OrdinalIgnoreCase)) {
                ResetContext();
            }
            ApplicationContext.UserName = UserName;
        }

        #endregion Actions
        #region Private Fields

        private string _password;

		private string _userName;

		private string _errorMessage;

		#endregion Private Fields

	}
}
