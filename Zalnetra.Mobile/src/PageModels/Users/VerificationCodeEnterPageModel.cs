/*
 * Checks the code the user was sent and decides where the flow goes next. Prepare stores the
 * parameter whose Mode selects the path. TwoFA submits the code as a login and routes by the
 * returned status. The registration and username modes submit it as a registration code and, on
 * success, continue to credential setup with the user's Two-Factor Authentication answer.
 * ResponseCode holds the last status and, together with EnteredCode, decides CanSubmit through
 * IsLockedAccount. GenerateNewCommand and the back action return to SendByMethodPageModel or to
 * login.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModelParameters;
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using System.Windows.Input;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Tools;
using Zalnetra.Mobile.Common.Entities.Security.Requests;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class VerificationCodeEnterPageModel : BasePageModel<SendByDetailsParameter>
    {
        #region fields

        private readonly ISecurityClient _securityClient;
        /// <summary>
        /// Modes that show the question about turning on Two-Factor Authentication. In these modes
        /// the answer must be given before the code is submitted.
        /// </summary>
        private readonly VereficationModeEnum[] _needEnabled2FA =
        {
            VereficationModeEnum.RegistrationAccountQuestion,
            VereficationModeEnum.Registration
        };

        private SendByDetailsParameter _sendByDetails;
        string _enteredCode;
        int _selectedIndex = -1;
        /// <summary>
        /// Null until the user answers, then true for "Yes" and false for "No".
        /// </summary>
        bool? _activate2FA;
        int _responseCode;
        ICommand _generateNewCommand;
        ICommand _submitCommand;
        #endregion

        public VerificationCodeEnterPageModel(IMvxNavigationService navigationService, ISecurityClient securityClient) :
            base(navigationService)
        {
            _securityClient = securityClient;
        }

        #region Properties
        /// <summary>
        /// Its setter raises IsLockedAccount and CanSubmit because both are computed from this
        /// status. Assigning through the property rather than the field keeps the submit button in
        /// step.
        /// </summary>
        int ResponseCode
        {
            get { return _responseCode; }
            set
            {
                _responseCode = value;
                RaisePropertyChanged(() => IsLockedAccount);
                RaisePropertyChanged(() => CanSubmit);
            }
        }
        bool IsRegistrationMode => _sendByDetails?.Mode == VereficationModeEnum.Registration;
        /// <summary>
        /// Covers the two question-based registration modes. ForgottenUsername is not included, so
        /// its lock check uses the other set of statuses.
        /// </summary>
        bool IsForgottenMode => _sendByDetails?.Mode == VereficationModeEnum.RegistrationUserNameQuestion || 
                _sendByDetails?.Mode == VereficationModeEnum.RegistrationAccountQuestion;

        public string SentDescription => "Your code has been sent.";
        public string VerificationDescription => "Please enter the verification code that we have sent you:";
        public string NotReceivedDescription => "Not received your code?";
        public string TwoFADescription => "Two-Factor Authentication is an extra security layer used to protect your online account. If you choose to activate this for each login attempt, we will send a 4 digit code via SMS, email or automated voice. This can be activated or deactivated once you have logged in.";
        public string Ask2FADescription => "Do you wish to activate Two-Factor Authentication?";

        public string Title => _sendByDetails.Mode.GetDescription();

        public string BackTitle => IsRegistrationMode ? 
            "Back" : "Login";

        /// <summary>
        /// Parsed as (registration or forgotten) ? status 16 : (status 11 or 8). For example, in
        /// TwoFA a status of 8 counts as locked and disables submit, while the same 8 in
        /// Registration does not.
        /// </summary>
        public bool IsLockedAccount =>
             IsRegistrationMode || IsForgottenMode ?
             _responseCode == 16 :
             _responseCode == 11 ||
            _responseCode == 8;

        public string EnteredCode
        {
            get { return _enteredCode; }
            set
            {
                _enteredCode = value;
                RaisePropertyChanged(() => EnteredCode);
                RaisePropertyChanged(() => CanSubmit);
            }
        }

        /// <summary>
        /// True only for RegistrationAccountQuestion and Registration.
        /// </summary>
        public bool TwoFAVisible => _needEnabled2FA.Contains(_sendByDetails.Mode);

        /// <summary>
        /// Requires exactly four characters, with null treated as empty, and no locked status. For
        /// example, "123" fails, while "1234" passes unless IsLockedAccount is true.
        /// </summary>
        public bool CanSubmit => (EnteredCode ?? string.Empty).Length == 4 && !IsLockedAccount;

        public string[] RadioList => new[] { "Yes", "No" };

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Starts at -1 (nothing chosen), so the first pick of either answer is recorded;
                // index 0 is "Yes".
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                _activate2FA = _selectedIndex == 0;
                RaisePropertyChanged(() => SelectedIndex);
            }
        }

        public bool DisplayProgress
        {
            get
            {
                var mode = _sendByDetails?.Mode;
                return mode == VereficationModeEnum.RegistrationAccountQuestion ||
                       mode == VereficationModeEnum.Registration ||
                       mode == VereficationModeEnum.ForgottenUsername ||
                       mode == VereficationModeEnum.RegistrationUserNameQuestion;
            }
        }
        #endregion
        #region Methods

        public override void Prepare(SendByDetailsParameter parameter)
        {
            base.Prepare(parameter);
            _sendByDetails = parameter;
        }

        /// <summary>
        /// Registration goes back to the send-method page with the same parameter; every other mode
        /// returns to login.
        /// </summary>
        protected override async Task ExecuteBackCommand()
        {
            if (IsRegistrationMode)
                await _MvxNavigationService.Navigate<SendByMethodPageModel, SendByDetailsParameter>(_sendByDetails);
            else await _MvxNavigationService.Navigate<LoginPageModel>();
        }

        /// <summary>
        /// Raised again when the view appears, so the submit button reflects the current code and
        /// status.
        /// </summary>
        public override void ViewAppeared()
        {
            RaisePropertyChanged(() => CanSubmit);
            base.ViewAppeared();
        }

        #endregion
        #region Commands

        public ICommand GenerateNewCommand
        {
            get
            {
                if (_generateNewCommand == null)
                    _generateNewCommand = new Command(async () => await GenerateNewClick());
                return _generateNewCommand;
            }
        }

        /// <summary>
        /// Starts the send step again with a new parameter that carries only the mode.
        /// </summary>
        private async Task GenerateNewClick()
        {
            var backParam = new SendByDetailsParameter
            {
                Mode = _sendByDetails.Mode
            };
            await _MvxNavigationService.Navigate<SendByMethodPageModel, SendByDetailsParameter>(backParam);
        }

        public ICommand SubmitCommand
        {
            get
            {
                if (_submitCommand == null)
                    _submitCommand = new Command(() => SubmitClick());
                return _submitCommand;
            }
        }

        private void SubmitClick()
        {
            EnterCode(EnteredCode, _sendByDetails.Mode);
        }
        #endregion
        #region 

        /// <summary>
        /// Modes without a case, such as ForgottenPassword, do nothing here.
        /// </summary>
        private async void EnterCode(string code,  VereficationModeEnum sendByMode)
        {
            switch (sendByMode)
            {
                case VereficationModeEnum.TwoFA:
                    {
                        var loginResponse = await LoginTwoFactor(EnteredCode);
                        // A null response means the call failed and was already reported, so the
                        // user is sent back to login.
                        if (loginResponse == null)
                            await _MvxNavigationService.Navigate<LoginPageModel>();
                        else
                        {
                            // Assigning through ResponseCode refreshes IsLockedAccount and
                            // CanSubmit, so a locking status disables further submits. Tokens are
                            // stored with null replaced by an empty string. Status 1 then goes to
                            // the landing page, 23 goes to ChangeTemporaryPasswordPageModel, and
                            // any other status shows the server message.
                            ResponseCode = loginResponse.Status;
                            ApplicationContext.AppRefreshToken = loginResponse.RefreshToken ?? string.Empty;
                            ApplicationContext.AccessToken = loginResponse.Token ?? string.Empty;
                            if (ResponseCode == 1)
                                await NavigateToLandingPage();
                            else if (ResponseCode == 23)
                                await _MvxNavigationService.Navigate<ChangeTemporaryPasswordPageModel>();
                            else AlertHelper.ErrorDisplayAlert(loginResponse.Message, AlertType.Info);
                        }
                        break;
                    }
                case VereficationModeEnum.ForgottenUsername:
                case VereficationModeEnum.RegistrationUserNameQuestion:
                case VereficationModeEnum.RegistrationAccountQuestion:
                case VereficationModeEnum.Registration:
                    {
                        // The 2FA answer is required only where the question is shown (TwoFAVisible);
                        // where it is hidden, 2FA is not turned on.
                        if (_activate2FA.HasValue || !TwoFAVisible)
                        {
                            // A null response was already reported by RegistrationEnterCode and
                            // leaves the page unchanged.
                            var registrationResponse = await RegistrationEnterCode(code);
                            if (registrationResponse != null)
                            {
                                ResponseCode = registrationResponse.Status;
                                // An empty or whitespace message marks success. The new token is
                                // stored, and RegisterAndSetCredentialsPageModel receives the
                                // mode, the server's username and the 2FA answer, which falls back
                                // to false where the question was hidden. Any message text is
                                // shown as an alert instead.
                                if (string.IsNullOrWhiteSpace(registrationResponse.Message))
                                {
                                    ApplicationContext.AccessToken = registrationResponse.Token;
                                    var registrationParam = new RegisterAndSetCredentialsParam
                                    {
                                        Mode = sendByMode,
                                        TwoFA = _activate2FA ?? false,
                                        Username = registrationResponse.Username
                                    };
                                    await _MvxNavigationService.Navigate<RegisterAndSetCredentialsPageModel, 
                                        RegisterAndSetCredentialsParam>(registrationParam);
                                }
                                else AlertHelper.ErrorDisplayAlert(registrationResponse.Message, AlertType.Info);
                            }
                        }
                        else AlertHelper.ErrorDisplayAlert("Please select whether you wish to enable Two-Factor Authentication", AlertType.Info);
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows the busy indicator during the call and returns null for any failed response, after
        /// reporting and logging it.
        /// </summary>
        private async Task<LoginResponse> LoginTwoFactor(string code)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.LoginTwoFactor(code);
            await _BusyManager.SetUnBusy();
            if(response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoginTwoFactor:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// The code is sent with a registration entry id derived from the mode, as in the send
        /// step.
        /// </summary>
        private async Task<RegistrationEnterCodeDto> RegistrationEnterCode(string code)
        {
            var requestData = new RegistrationEnterCodeRequest
            {
                Code = code,
                WebsiteRegistrationEntryId = this.GetWebsiteRegistrationEntryId(_sendByDetails.Mode)
            };
            await _BusyManager.SetBusy();
            var response = await _securityClient.RegistrationEnterCode(requestData);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling RegistrationEnterCode:{Message}", response.ResponseMessage);
            return null;
        }
        #endregion
    }
}
