/*
 * Sets a username and password for one of several verification flows, chosen by the mode passed to
 * Prepare. Prepare must run first. It stores the mode and the two-factor flag, and creates a
 * username parameter object. The change-username command passes that object on, and ViewAppearing
 * reads the name back from it. The confirm command checks connectivity, app blocking and password
 * validity in that order, then SetCredentials sends the request for the modes that take one. A
 * successful response stores the returned token, shows any server message and opens the login
 * page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using ApplicationContext = Zalnetra.Mobile.Common.ApplicationContext;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class RegisterAndSetCredentialsPageModel : BasePageModel<RegisterAndSetCredentialsParam>
    {
        #region Fields Declaration
        private readonly ISecurityClient _securityClient;


        /// <summary>
        /// Taken from the parameter in Prepare and sent unchanged with the credentials request.
        /// </summary>
        private bool _twoFactorAuthentication;
        private string _userName;
        private string _password;
        private string _confirmPassword;
        private VereficationModeEnum _currentMode;
        /// <summary>
        /// Created in Prepare and reused on every trip to the change-username page.
        /// </summary>
        private RegisterChangeUsernameParameter _usernameParameter;
        /// <summary>
        /// Assign the mode through this property rather than the field, so that Title, BackTitle,
        /// IsRegistrationMode and CanChangeUsername are all notified.
        /// </summary>
        private VereficationModeEnum CurrentMode
        {
            get => _currentMode;
            set
            {
                _currentMode = value;
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => BackTitle);
                RaisePropertyChanged(() => IsRegistrationMode);
                RaisePropertyChanged(() => CanChangeUsername);
            }
        }
        #endregion

        #region Public Properties

        public RegisterAndSetCredentialsPageModel(IMvxNavigationService navigationService, ISecurityClient securityClient) :
            base(navigationService)
        {
            _securityClient = securityClient;
        }

        public string Title => _currentMode.GetDescription();

        /// <summary>
        /// Matches ExecuteBackCommand: in registration mode the page is closed, and in every other
        /// mode the app goes to the login page.
        /// </summary>
        public string BackTitle => _currentMode == VereficationModeEnum.Registration ? "Back" : "Login";

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                RaisePropertyChanged(() => CanSubmit);
            }
        }
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged(() => ConfirmPassword);
                RaisePropertyChanged(() => CanSubmit);
            }
        }
        public bool IsRegistrationMode => _currentMode == VereficationModeEnum.Registration;
        /// <summary>
        /// True for verify identity, password expired, change username and password, and
        /// registration; any other mode hides progress.
        /// </summary>
        public bool DisplayProgress
        {
            get
            {
                switch (_currentMode)
                {
                    case VereficationModeEnum.VerifyIdentity:
                    case VereficationModeEnum.PasswordExpired:
                    case VereficationModeEnum.ChangeUsernameAndPassword:
                    case VereficationModeEnum.Registration:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool CanChangeUsername =>
            _currentMode == VereficationModeEnum.ChangeUsernameAndPassword ||
            _currentMode == VereficationModeEnum.Registration;

        /// <summary>
        /// Submit is enabled once both password fields contain non-whitespace text; whether the two
        /// match is left to PasswordValid. The two password setters and ViewCreated raise this
        /// property.
        /// </summary>
        public bool CanSubmit =>
            !string.IsNullOrWhiteSpace(Password) &&
            !string.IsNullOrWhiteSpace(ConfirmPassword);
        #endregion

        #region Command Binding

        public ICommand ChangeUsernameCommand => _changeUsernameCommand
                                                 ?? (_changeUsernameCommand = new Command(
                                                     async (x) => await ExecuteChangeUsernameCommand()));
        private ICommand _changeUsernameCommand;

        /// <summary>
        /// Copies the current title onto the shared parameter before navigating. This depends on
        /// Prepare having already created _usernameParameter.
        /// </summary>
        private async Task ExecuteChangeUsernameCommand()
        {
            _usernameParameter.TitlePage = Title;
            await _MvxNavigationService.Navigate<RegisterChangeUsernamePageModel, RegisterChangeUsernameParameter>(_usernameParameter);
        }

        public ICommand ConfirmCommand => _confirmCommand
                                          ?? (_confirmCommand = new Command((x) => ExecuteConfirmCommand()));
        private ICommand _confirmCommand;
        /// <summary>
        /// Stops at the first failing check. No connection opens the offline page, a blocked app
        /// opens the error page, and an invalid password shows an alert. SetCredentials is async
        /// void, so this method returns before the request finishes.
        /// </summary>
        private void ExecuteConfirmCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                NavigateToOfflinePage();
                return;
            }

            if (ApplicationContext.IsAppBlocked())
            {
                NavigateToErrorPage();
                return;
            }

            if (PasswordValid())
            {
                SetCredentials(_currentMode, _userName, _password, _twoFactorAuthentication);
            }
        }
        #endregion

        #region Life Cycle

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Reads the name back from the shared parameter object each time the view appears, so
            // whatever Username holds after the change-username page is shown here.
            UserName = _usernameParameter?.Username;
        }

        protected override async Task ExecuteBackCommand()
        {
            if (_currentMode == VereficationModeEnum.Registration)
            {
                await _MvxNavigationService.Close(this);
                return;
            }

            await _MvxNavigationService.Navigate<LoginPageModel>();
        }
        /// <summary>
        /// The username goes both into the new parameter object and into the bound property. The
        /// mode is assigned through CurrentMode so the titles refresh.
        /// </summary>
        public override void Prepare(RegisterAndSetCredentialsParam parameter)
        {
            base.Prepare(parameter);
            _usernameParameter = new RegisterChangeUsernameParameter { Username = parameter.Username };
            UserName = parameter.Username;
            CurrentMode = parameter.Mode;
            _twoFactorAuthentication = parameter.TwoFA;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            RaisePropertyChanged(() => CanSubmit);
        }
        #endregion

        #region Methods
        /// <summary>
        /// ValidHelper decides validity and may also supply a caption. An alert is shown whenever a
        /// non-blank caption comes back, and the boolean is returned unchanged.
        /// </summary>
        private bool PasswordValid()
        {
            var isValid = ValidHelper.PasswordValid(_password, _confirmPassword, out var ifNotValidPasswordErrorCaption);
            if (!string.IsNullOrWhiteSpace(ifNotValidPasswordErrorCaption))
            {
                AlertHelper.ErrorDisplayAlert(ifNotValidPasswordErrorCaption, AlertType.Info);
            }
            return isValid;
        }
        #endregion

        #region Services

        /// <summary>
        /// Only registration, password expired, and change username and password send a request;
        /// any other mode, such as VerifyIdentity, does nothing here. A null response means the
        /// failure was already handled inside RegistrationCredentials, so the page stays where it
        /// is.
        /// </summary>
        private async void SetCredentials(VereficationModeEnum mode, string username, string password, bool twoFA)
        {
            if (VereficationModeEnum.Registration == mode ||
                VereficationModeEnum.PasswordExpired == mode ||
                VereficationModeEnum.ChangeUsernameAndPassword == mode)
            {
                var req = new RegistrationCredentialsRequest
                {
                    WebsiteRegistrationEntryId = GetWebsiteRegistrationEntryId(mode),
                    TwoFactorAuthentication = twoFA,
                    Username = username,
                    Password = password
                };
                var response = await RegistrationCredentials(req);
                if (response != null)
                {
                    // The token is stored before the alert is awaited, so it is already set while
                    // the message is still on screen.
                    ApplicationContext.AccessToken = response.Token;
                    if (!string.IsNullOrWhiteSpace(response.Message))
                    {
                        await AlertHelper.InfoDisplayAlertAsync(response.Message, AlertType.Info);
                    }
                    await _MvxNavigationService.Navigate<LoginPageModel>();
                }
            }
        }

        /// <summary>
        /// Registration Or Credentials
        /// </summary>
        private async Task<TokenResponse> RegistrationCredentials(RegistrationCredentialsRequest requestData)
        {
            // Same shape as the other service wrapper: the busy indicator wraps the call, and a
            // failure is passed to the base handler, logged and returned as null.
            await _BusyManager.SetBusy();

            var response = await _securityClient.RegistrationCredentials(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling RegistrationCredentials:{Message}", response.ResponseMessage);

            return null;
        }
        #endregion
    }
}
