/*
 * Presents the delivery choices for a verification code or a username and sends the one the user
 * picks. Prepare stores the navigation parameter, and its Mode drives everything after that.
 * Initialize loads the options through a security-client call chosen by Mode. SendByCommand passes
 * the picked option id to SendPinOption, which again picks the request by Mode. Each service
 * helper wraps its call in the busy indicator; on failure it reports through
 * ValidateFailedServiceRequest, logs the error and returns null or false. A successful send moves
 * on to code entry for modes in _needToVerificationCode, and otherwise to the login page.
 */
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.Tools;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Entities.Security.Requests;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class SendByMethodPageModel : BasePageModel<SendByDetailsParameter>
    {
        #region Fields

        /// <summary>
        /// Modes whose send step is followed by entering a code on VerificationCodeEnterPageModel.
        /// ForgottenUsername is not listed, so after a username is sent the flow returns to login
        /// instead. DisplayVerificationDesc also reads this list.
        /// </summary>
        private readonly VereficationModeEnum[] _needToVerificationCode =
          {
                VereficationModeEnum.TwoFA,
                VereficationModeEnum.RegistrationUserNameQuestion,
                VereficationModeEnum.RegistrationAccountQuestion,
                VereficationModeEnum.Registration
          };
        private readonly ISecurityClient _securityClient;
        /// <summary>
        /// Set in Prepare, before Initialize runs. Title and DisplayVerificationDesc read it
        /// without a null check, so they depend on Prepare having run first.
        /// </summary>
        private SendByDetailsParameter _sendByDetails;
        string _AdviceDescription;
        bool _successSend;
        bool _displayAdvice;
        string _description;
        List<PinOptions> _pinOptions;
        ICommand _sendByCommand;
        #endregion

        public SendByMethodPageModel(IMvxNavigationService navigationService, ISecurityClient securityClient) :
            base(navigationService)
        {
            _securityClient = securityClient;
        }

        #region Properties

        /// <summary>
        /// The title text comes from the GetDescription extension on the current mode.
        /// </summary>
        public string Title => _sendByDetails.Mode.GetDescription();

        /// <summary>
        /// Only Registration labels the back action "Back", matching ExecuteBackCommand, which
        /// returns only that mode to sign-up; every other mode returns to login.
        /// </summary>
        public string BackTitle => _sendByDetails?.Mode == VereficationModeEnum.Registration
                    ? "Back" : "Login";

        public string VerificationDesc => "To complete your sign in we will send you a verification code.";

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public string AdviceDescription
        {
            get { return _AdviceDescription; }
            set
            {
                _AdviceDescription = value;
                RaisePropertyChanged(() => AdviceDescription);
            }
        }

        public string SuccessfullyDescriptions => "Your username has been sent successfully.";

        public bool DisplayAdvice
        {
            get { return _displayAdvice; }
            set
            {
                _displayAdvice = value;
                RaisePropertyChanged(() => DisplayAdvice);
            }
        }

        /// <summary>
        /// True only for the three registration modes; TwoFA, ForgottenUsername and
        /// ForgottenPassword hide it.
        /// </summary>
        public bool DisplayProgress
        {
            get
            {
                var mode = _sendByDetails?.Mode;
                return mode == VereficationModeEnum.RegistrationUserNameQuestion ||
                       mode == VereficationModeEnum.RegistrationAccountQuestion ||
                       mode == VereficationModeEnum.Registration;
            }
        }

        public bool IsForgottenUsername => _sendByDetails?.Mode == VereficationModeEnum.ForgottenUsername;

        /// <summary>
        /// True for TwoFA and the three registration modes. Initialize raises it again so the view
        /// reads it once the mode is known.
        /// </summary>
        public bool DisplayVerificationDesc => _needToVerificationCode.Contains(_sendByDetails.Mode);

        public bool SuccessSend
        {
            get { return _successSend; }
            set
            {
                _successSend = value;
                RaisePropertyChanged(() => SuccessSend);
            }
        }

        public List<PinOptions> PinOptions
        {
            get { return _pinOptions; }
            set
            {
                _pinOptions = value;
                RaisePropertyChanged(() => PinOptions);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Registration returns to sign-up and passes the same mode on. Any other mode, including a
        /// missing parameter, goes to login.
        /// </summary>
        protected override async Task ExecuteBackCommand()
        {
            if (_sendByDetails?.Mode == VereficationModeEnum.Registration)
                await _MvxNavigationService.Navigate<SignUpPageModel, SignUpParameter>(new SignUpParameter { Mode = _sendByDetails.Mode });
            else await _MvxNavigationService.Navigate<LoginPageModel>();
        }
        #endregion

        /// <summary>
        /// The wording differs because ForgottenUsername sends the username itself rather than a
        /// code.
        /// </summary>
        public override void Prepare(SendByDetailsParameter parameter)
        {
            base.Prepare(parameter);
            _sendByDetails = parameter;
            if (_sendByDetails.Mode == VereficationModeEnum.ForgottenUsername)
                Description = "Please select how you would like to receive your username:";
            else Description = "Please select how you would like the code to be sent";
        }

        #region Methods

        /// <summary>
        /// DisplayAdvice turns on whenever the loaded list is empty. For example, ForgottenPassword
        /// loads nothing and sets AdviceDescription instead. A failed load also gives an empty
        /// list, because the helper returns null and no options are added.
        /// </summary>
        public override async Task Initialize()
        {
            PinOptions = await LoadPinOptions();
            DisplayAdvice = PinOptions == null || !PinOptions.Any();
            await RaisePropertyChanged(() => AdviceDescription);
            await RaisePropertyChanged(() => DisplayVerificationDesc);
        }

        #endregion

        #region Commands

        public ICommand SendByCommand
        {
            get
            {
                // Created lazily once and cached, so every read returns the same instance. The int
                // argument is the chosen option id that SendPinOption forwards.
                if (_sendByCommand == null)
                    _sendByCommand = new Command<int>( async x =>  await SendByClick(x));
                return _sendByCommand;
            }
        }

        /// <summary>
        /// SuccessSend is false when the mode has no send branch (ForgottenPassword) or the request
        /// failed, and the page then stays where it is. On success, code-entry modes carry the same
        /// parameter forward and the rest go to login. ForgottenUsername also shows an info alert
        /// after navigating.
        /// </summary>
        private async Task SendByClick(int sendBy)
        {
            SuccessSend = await SendPinOption(sendBy);
            if (SuccessSend)
            {
                if (_needToVerificationCode.Contains(_sendByDetails.Mode))
                    await _MvxNavigationService.Navigate<VerificationCodeEnterPageModel, SendByDetailsParameter>(_sendByDetails);
                else
                {
                    await _MvxNavigationService.Navigate<LoginPageModel>();
                    if (_sendByDetails.Mode == VereficationModeEnum.ForgottenUsername)
                        AlertHelper.ErrorDisplayAlert("Your username has been sent successfully", AlertType.Info);
                }
            }
        }
        #endregion
        #region API

        /// <summary>
        /// Maps each service DTO to PinOptions: two-factor options take pinOptionId, while
        /// registration and forgotten-username options take sendOptionId. Always returns a list,
        /// possibly empty. A null from a helper adds nothing, and a mode with no case here also
        /// yields an empty list.
        /// </summary>
        private async Task<List<PinOptions>> LoadPinOptions()
        {
            var pinOptions = new List<PinOptions>();
            switch (_sendByDetails.Mode)
            {
                case VereficationModeEnum.TwoFA:
                    {
                        var data = await LoadLoginTwoFactPinOptions();
                        data?.ForEach(x => pinOptions.Add(new PinOptions
                        { Text = x.text, OptionId = x.pinOptionId }));
                        break;
                    }
                case VereficationModeEnum.RegistrationUserNameQuestion:
                case VereficationModeEnum.RegistrationAccountQuestion:
                case VereficationModeEnum.Registration:
                case VereficationModeEnum.ForgottenUsername:
                    {
                        var data = await LoadRegistrationSendOptions();
                        data?.ForEach(x => pinOptions.Add(new PinOptions
                        { Text = x.text, OptionId = x.sendOptionId }));
                        break;
                    }
                case VereficationModeEnum.ForgottenPassword:
                    // No options are loaded for this mode, so the list stays empty and Initialize
                    // turns on DisplayAdvice to show this text.
                    AdviceDescription =  "We are unable to send you a verification code to confirm your identity as we do not have any valid telephone numbers or email on record for you. Please contact us to update your details.";
                    break;
            }
            return pinOptions;
        }

        /// <summary>
        /// Returns true only when the service call succeeded. On the registration and username
        /// paths, success means a non-null TokenResponse, whose token replaces
        /// ApplicationContext.AccessToken for the calls that follow. Any other mode returns false
        /// without sending a request.
        /// </summary>
        private async Task<bool> SendPinOption(int option)
        {
            bool result = false;
            switch (_sendByDetails.Mode)
            {
                case VereficationModeEnum.TwoFA:
                    result = await SendLoginTwoFactorPin(option);
                    break;
                case VereficationModeEnum.ForgottenUsername:
                    {
                        var response = await RegistrationSendUsername(option);
                        if (response != null)
                        {
                            ApplicationContext.AccessToken = response.Token;
                            result = true;
                        }
                        break;
                    }
                case VereficationModeEnum.RegistrationUserNameQuestion:
                case VereficationModeEnum.RegistrationAccountQuestion:
                case VereficationModeEnum.Registration:
                    {
                        var response = await RegistrationSendCode(option);
                        if (response != null)
                        {
                            ApplicationContext.AccessToken = response.Token;
                            result = true;
                        }
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// The busy indicator is shown during the call and cleared before the result is checked, so
        /// the failure handling below runs with the indicator off.
        /// </summary>
        private async Task<List<TwoFactorPinOptions>> LoadLoginTwoFactPinOptions()
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.LoadLoginTwoFactPinOptions();
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadLoginTwoFactPinOptions:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Returns true only for a successful response; the response entity is not read.
        /// </summary>
        private async Task<bool> SendLoginTwoFactorPin(int pinOptionId)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.SendLoginTwoFactorPin(pinOptionId);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.DidSucceed;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SendLoginTwoFactorPin:{Message}", response.ResponseMessage);
            return false;
        }

        private async Task<List<RegistrationPinOptionsDto>> LoadRegistrationSendOptions()
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.LoadRegistrationSendOptions();
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadRegistrationSendOptions:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// The request pairs the chosen send option with an entry id that
        /// GetWebsiteRegistrationEntryId derives from the mode.
        /// </summary>
        private async Task<TokenResponse> RegistrationSendCode(int pinOptionId)
        {
            var requestData = new RegistrationSendCodeRequest
            {
                sendOptionId = pinOptionId,
                WebsiteRegistrationEntryId = this.GetWebsiteRegistrationEntryId(_sendByDetails.Mode)
            };
            await _BusyManager.SetBusy();
            var response = await _securityClient.RegistrationSendCode(requestData);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling RegistrationSendCode:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Builds the same request as RegistrationSendCode but calls the username endpoint. Only
        /// ForgottenUsername reaches it.
        /// </summary>
        private async Task<TokenResponse> RegistrationSendUsername(int pinOptionId)
        {
            var requestData = new RegistrationSendCodeRequest
            {
                sendOptionId = pinOptionId,
                WebsiteRegistrationEntryId = this.GetWebsiteRegistrationEntryId(_sendByDetails.Mode)
            };
            await _BusyManager.SetBusy();
            var response = await _securityClient.RegistrationSendUsername(requestData);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling RegistrationSendUsername:{Message}", response.ResponseMessage);
            return null;
        }

        #endregion
    }
}
