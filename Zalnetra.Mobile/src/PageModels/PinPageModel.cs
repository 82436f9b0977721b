/*
 * Drives the PIN entry screen. Typed digits go to a PinService, whose refresh events push the
 * current PIN, prompt and error text back into bindable properties, and whose completion event
 * chooses between logging in and returning to the login page. Biometric login runs alongside:
 * Initialize starts a biometric prompt, and a failed prompt subscribes to the app resume event so
 * the prompt runs again when the app comes back. A correct PIN and a passed biometric check both
 * end in NavigateToNextPage, which sends the refresh token with an action id to the server and
 * stores the returned access token. Every path to the login page first removes the resume handler
 * and resets the application context.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Tools;
using System;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.Base;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Zalnetra.Mobile.Services.UnavailableService;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Services.BiometricAuthService;

namespace Zalnetra.Mobile.PageModels
{
    public class PinPageModel : BasePageModel
    {
        private readonly ISecurityClient _securityClient;
        private IUnavailableService _unavailableService;
        private IPinService _pinService;
        private Services.BiometricAuthService.IBiometricAuthService _biometricAuthService;
        private string _digitText;
        private string _message;
        private string _errorMessage;
        private IMvxLog _log;
        private bool _isDisplayBioAuth;
        /// <summary>
        /// Set once a login request starts; HidePINPage also reports true whenever the busy manager
        /// is busy.
        /// </summary>
        private bool _hidePINPage;
        private ICommand _aboutCommand;
        private ICommand _addDigitCommand;
        private ICommand _clearPinCommand;

        public PinPageModel(IMvxNavigationService mvxNavigationService, ISecurityClient securityClient, IMvxLog log,
            IUnavailableService unavailableService)
            : base(mvxNavigationService)
        {
            _log = log;
            _log.Trace("PinPageModel constructor called");
            _securityClient = securityClient;
            _unavailableService = unavailableService;
        }

        public override Task Initialize()
        {
            // Clears the stored customer full name each time this page initializes.
            App.Current.CustomerGlobalSettings.CurrentCustomerFullname = null;
            //This subscription fixes the issue with ActivityIndicator which is hidden by the animation blocks on the page
            _BusyManager.BusyChangedEvent += (sender, e) => RaisePropertyChanged(nameof(HidePINPage));

            // All setup below runs synchronously, so the task is completed before it is returned;
            // callers do not wait for the session config fetch.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            _biometricAuthService = new BiometricAuthService();

            // A new PinService in default mode is created on each Initialize. Its four events are
            // how PIN state reaches this page model.
            _pinService = new PinService(PinPageMode.Default);
            _pinService.OnPinRefresh += PinService_OnPinRefresh;
            _pinService.OnMessageRefresh += PinService_OnMessageRefresh;
            _pinService.OnErrorMessageRefresh += PinService_OnErrorMessageRefresh;
            _pinService.OnPinCompleted += PinService_OnPinCompleted;

            // Message is set from the service first so the environment suffix below is appended to
            // the service's prompt.
            Message = _pinService.GetMessage();

            // The session config is fetched on a background task that is not awaited, so the page
            // shows at once. With Environment "Test", for example, the prompt gains " (Test)".
            // Exceptions are only reported to App Center crash tracking.
            Task.Run(async () =>
            {
                try
                {
                    var config = await _unavailableService.GetSessionConfigAsync(_MvxNavigationService, false);
                    if (config != null)
                    {
                        TargetEnvironment = config.Environment;

                        if (EnvironmentIsNotLive)
                        {
                            Message += $" ({TargetEnvironment})"; // Will only appear if environment is test/staging
                        }
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
            ErrorMessage = string.Empty;
            _digitText = string.Empty;
            tcs.SetResult(true);
            // The dialog handler is attached before the first prompt starts so the page receives
            // the dialog state of that prompt.
            _biometricAuthService.OnDialogFragmentRefresh += OnBiometricAuthRefresh;
            LoginBiometricAuth();
            return tcs.Task;
        }

        /// <summary>
        /// Retries the biometric prompt when the app returns to the foreground; it is subscribed
        /// only after a failed biometric attempt.
        /// </summary>
        private void OnResumeEvent(object sender, EventArgs e)
        {
            LoginBiometricAuth();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Switches to the default branding whenever the PIN page appears.
            _brandingService.UseDefautBrand();
        }
        

        /// <summary>
        /// async void, so callers do not wait for it. The prompt runs only when the device reports
        /// a connection; a false result leaves the user on the PIN pad.
        /// </summary>
        private async void LoginBiometricAuth()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                //Check if user is able authenticate with Biometric auth
                if (await _biometricAuthService.Authenticate())
                {
                    // The action id marks a biometric login, rather than a PIN login, in the
                    // request sent to the server.
                    NavigateToNextPage(Constants.LoginActionId.LoginBiometricApp);
                }
            }
        }

        /// <summary>
        /// While the dialog is shown the resume handler is removed, so resuming during the dialog
        /// starts no extra prompt. After a failed authentication the handler is added back after
        /// 500 ms, so a resume within that window does not prompt again. A success or a null result
        /// never adds it back.
        /// </summary>
        private async void OnBiometricAuthRefresh(object sender, AuthEventArgs e)
        {
            IsDisplayBioAuth = e.IsDialogShown;
            if (e.IsDialogShown)
            {
                App.Current.OnResumeEvent -= OnResumeEvent;
            }
            else if (e.AuthenticationResult != null && !e.AuthenticationResult.Authenticated)
            {
                await Task.Delay(500);
                App.Current.OnResumeEvent += OnResumeEvent;
            }
        }

        public bool IsDisplayBioAuth
        {
            get => _isDisplayBioAuth;
            set
            {
                _isDisplayBioAuth = value;
                RaisePropertyChanged(() => IsDisplayBioAuth);
            }
        }

        /// <summary>
        /// Read straight from the PinService; no change notification is raised from here.
        /// </summary>
        public PinViewState PinViewState => _pinService.PinViewState;

        public string DigitText
        {
            get => _digitText;
            set
            {
                _digitText = value;
                RaisePropertyChanged(() => DigitText);
            }
        }

        public bool MockedRemoteServiceBeingUsed => RemoteServiceSettings.UseMockedService;

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// The busy part changes without this setter, which is why Initialize re-raises this
        /// property on every BusyChangedEvent.
        /// </summary>
        public bool HidePINPage
        {
            get => Busy || _hidePINPage;
            set
            {
                _hidePINPage = value;
                RaisePropertyChanged(() => HidePINPage);
            }
        }


        public ICommand AboutCommand
        {
            get
            {
                return _aboutCommand ?? (_aboutCommand = new Xamarin.Forms.Command(async x => await ExecuteAboutCommand()));
            }
        }

        public ICommand AddDigitCommand
        {
            get
            {
                return _addDigitCommand ?? (_addDigitCommand = new Xamarin.Forms.Command<string>(ExecuteAddDigitCommand));
            }
        }

        /// <summary>
        /// The digit is added to the display at once, but on the last digit the service call
        /// waits 100 ms so the full PIN can be drawn before completion moves the page on.
        /// </summary>
        protected void ExecuteAddDigitCommand(string value)
        {
            DigitText += value;

            if (DigitText?.Length == Constants.General.PinDigitsCount)
            {
                Task.Run(async () =>
                    {
                        await Task.Delay(100);
                        _pinService.AddDigit(value);
                    });

                return;
            }

            _pinService.AddDigit(value);
        }

        public ICommand ClearPinCommand
        {
            get
            {
                return _clearPinCommand ?? (_clearPinCommand = new Xamarin.Forms.Command(ExecuteClearPinCommand));
            }
        }


        protected async Task ExecuteAboutCommand()
        {
            await _MvxNavigationService.Navigate<AboutPageModel>();
        }

        protected void ExecuteClearPinCommand()
        {
            // The service reports the shortened PIN through OnPinRefresh, which updates DigitText.
            _pinService.RemoveLastDigit();
        }

        /// <summary>
        /// Any other completion state leaves the page as it is.
        /// </summary>
        private void PinService_OnPinCompleted(object sender, PinCompleteState pinCompletedState)
        {
            switch (pinCompletedState)
            {
                // Correct input
                case PinCompleteState.CorrectPin:
                    OnCorrectPin();
                    break;

                // Wrong input sends the user back to login
                case PinCompleteState.FailReenterShouldRelogin:
                case PinCompleteState.FailConfirmShouldRelogin:
                    OnRelogin();
                    break;
            }
        }

        private void PinService_OnErrorMessageRefresh(object sender, string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The string argument is not used. The message is re-read from the service, which replaces
        /// any environment suffix added during Initialize.
        /// </summary>
        private void PinService_OnMessageRefresh(object sender, string message)
        {
            Message = _pinService.GetMessage();
        }

        private void PinService_OnPinRefresh(object sender, string pin)
        {
            DigitText = pin;
        }

        /// <summary>
        /// A correct PIN logs in only when the application context already marks the user as logged
        /// in; otherwise the user is logged out and sent to the login page.
        /// </summary>
        private async void OnCorrectPin()
        {
            if (ApplicationContext.IsUserLoggedIn)
            {
                NavigateToNextPage(Constants.LoginActionId.LoginPinApp);
            }
            else
            {
                await NavigateToLoginPage();
            }
        }

        /// <summary>
        /// Clears the busy state and the typed digits (without a change notification) before
        /// logging out and returning to login.
        /// </summary>
        private async void OnRelogin()
        {
            await _BusyManager.SetUnBusy();
            _digitText = string.Empty;

            await NavigateToLoginPage();
        }

        /// <summary>
        /// Shared by PIN and biometric login. Hides the page for the whole request. On success, if
        /// AllowBiometricAuth was never set, the biometrics question is offered first. A failed
        /// request goes back to login without calling the server logout.
        /// </summary>
        private async void NavigateToNextPage(int actionId)
        {
            //Unbind BiometricAuth on resume handler before performing any service call 
            App.Current.OnResumeEvent -= OnResumeEvent;
            HidePINPage = true;
            var hasLoginPinOrBiometric = await LoginPinOrBiometric(actionId);
            if (hasLoginPinOrBiometric)
            {
                //Check if app has already prompted/asked user to Allow Biometrics Authentication
                var hasAskAllowBiometricsAuth = (ApplicationContext.AllowBiometricAuth != null);
                if (!hasAskAllowBiometricsAuth)
                {
                    /*
                      Navigate to  AccessBiometricPage only if:
                      - user is able authenticate with  Biometric auth 
                      AND
                      - Access Permission is not set
                    */
                    var hasAuthenticate = await _biometricAuthService.AskAllowBiometricsAuth<AccessBiometricsPageModel>();
                    // For example, AllowBiometricAuth null and AskAllowBiometricsAuth returning
                    // true gives false here, so NavigateToLandingPage is not called from this
                    // method.
                    hasAskAllowBiometricsAuth = !hasAuthenticate;
                }

                if (hasAskAllowBiometricsAuth)
                {
                    //Navigate to success landing page 
                    await NavigateToLandingPage();
                }
                // Set after every successful login, whichever page was opened.
                ApplicationContext.IsAuthorized = true;
            }
            else
            {
                //Show login page when login has failed due to PIN errors or maximum PIN attemps has reached
                await NavigateToLoginPage(false);
            }
        }

        /// <summary>
        /// Removes the resume handler so no biometric prompt fires after leaving. Optionally calls
        /// the server logout, then clears the application context before opening the login page.
        /// </summary>
        private async Task NavigateToLoginPage(bool callLogout=true)
        {
            App.Current.OnResumeEvent -= OnResumeEvent;
            if(callLogout) 
            {
                await Logout();
            }
            
            ApplicationContext.ResetContext();
            await _MvxNavigationService.Navigate<LoginPageModel>();
        }

        /// <summary>
        /// A successful call with an empty message stores the returned access token and yields
        /// true. A successful call with a message shows it as an info alert and yields false. Any
        /// failed call shows a generic error alert and yields false.
        /// </summary>
        protected async Task<bool> LoginPinOrBiometric(int actionId)
        {
            var loginPinOrBiometricRequest = new LoginPinOrBiometricRequest()
            {
                RefreshToken = ApplicationContext.AppRefreshToken,
                ActionId = actionId
            };
          
            await _BusyManager.SetBusy();
            var apiReturn = await _securityClient.LoginPinOrBiometric(loginPinOrBiometricRequest);
            // Busy is cleared as soon as the call returns, before the result is examined.
            await _BusyManager.SetUnBusy();

            //Login Successful
            if (apiReturn.DidSucceed)
            {
                //Successful logged in or need to be redirected to 
                if (string.IsNullOrEmpty(apiReturn.Entity.Message))
                {
                    //Nothing to show in case message is not set
                    ApplicationContext.AccessToken = apiReturn.Entity.Token;
                }
                else
                {
                    //Display error message
                    AlertHelper.ErrorDisplayAlert(apiReturn.Entity.Message, AlertType.Info);
                    return false;
                }
                return true;
            }
            AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
            return false;
        }

        /// <summary>
        /// A failed logout is only logged; the caller still resets the context and opens the login
        /// page.
        /// </summary>
        private async Task Logout()
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.Logout();
            await _BusyManager.SetUnBusy();

            if (!response.DidSucceed)
            {
                _Logger.Error("Error calling Logout:{Message}", response.ResponseMessage);
            }
        }
    }
}
