/*
 * Drives the identity check that starts registration and related flows. Prepare records the
 * verification mode, which sets the title, the back-button label and whether the
 * forgotten-username layout applies. NextCommand validates the postcode and customer number, then
 * sends them with the date of birth to the security service. It stores the returned token in the
 * application context and either opens the send-by-method page or shows the service's message. The
 * back command always returns to the login page.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using static Zalnetra.Mobile.Common.Constants;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Tools;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class SignUpPageModel : BasePageModel<SignUpParameter>
    {
        #region Private Variables
        /// <summary>
        /// Set only in Prepare. Title, BackTitle, IsForgottenUsername and the request's website
        /// registration entry id are derived from it.
        /// </summary>
        private VereficationModeEnum _mode;
        private string _title;
        private readonly ISecurityClient _securityClient;
        /// <summary>
        /// Filled by int.TryParse in Validations and sent as CustomerId; a failed parse sets it to
        /// 0.
        /// </summary>
        private int _customerId;
        private string _customerNumberErrorMsg;
        private string _postcodeErrorMsg;
        private string _customerNumber;
        private string _postCode;
        private ICommand _nextCommand;
        private ICommand _aboutCommand;
        #endregion

        #region Constructor
        public SignUpPageModel(
            IMvxNavigationService mvxNavigationService,
            ISecurityClient securityClient
            )
            : base(mvxNavigationService)
        {
            _securityClient = securityClient;
        }
        #endregion

        #region Properties
        public bool MockedRemoteServiceBeingUsed
        {
            get
            {
                return RemoteServiceSettings.UseMockedService;
            }
        }

        public string Title
        {
            get
            {
                // No change notification is raised for this or the other mode-derived properties
                // when Prepare sets the mode.
                return _mode.GetDescription();
            }
        }

        public string BackTitle
        {
            get
            {
                if (_mode == VereficationModeEnum.WebsiteRegistration)
                {
                    return "Back";
                }
                return "Login";
            }
        }

        public string CustomerNumber
        {
            get { return _customerNumber; }
            set
            {
                _customerNumber = value;
                // Editing the field clears its old error message; PostCode does the same for its
                // own error.
                CustomerNumberErrorMsg = null;
                RaisePropertyChanged("CustomerNumber");
            }
        }

        /// <summary>
        /// Plain auto-property, so changes are not announced to the view; the value is copied into
        /// the request as it stands.
        /// </summary>
        public DateTime DOB { get; set; }

        public string PostCode
        {
            get { return _postCode; }
            set
            {
                _postCode = value;
                PostcodeErrorMsg = null;
                RaisePropertyChanged("PostCode");
            }
        }

        public string CustomerNumberErrorMsg
        {
            get
            {
                return _customerNumberErrorMsg;
            }
            set
            {
                _customerNumberErrorMsg = value;
                RaisePropertyChanged("CustomerNumberErrorMsg");
            }
        }

        public string PostcodeErrorMsg
        {
            get
            {
                return _postcodeErrorMsg;
            }
            set
            {
                _postcodeErrorMsg = value;
                RaisePropertyChanged("PostcodeErrorMsg");
            }
        }

        public bool IsForgottenUsername
        {
            get
            {
                return _mode == VereficationModeEnum.ForgottenUsername;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return _nextCommand ?? (_nextCommand = new Command(async () => await ExecuteNextCommand()));
            }
        }
        #endregion

        #region Functions
        private async Task ExecuteNextCommand()
        {
            // Nothing is sent unless both the postcode and the customer number pass.
            var isValid = Validations();

            if (isValid)
            {
                var values = new RegistrationDpaRequest
                {
                    CustomerId = _customerId,
                    DateOfBirth = DOB,
                    Postcode = PostCode,
                    WebsiteRegistrationEntryId = GetWebsiteRegistrationEntryId(_mode)
                };

                var response = await RegistrationDpa(values);

                if (response is object)
                {
                    // The token is stored before the message is checked, so it is kept even when a
                    // message blocks navigation.
                    ApplicationContext.AccessToken = response.Token;
                    var parameters = new SendByDetailsParameter
                    {
                        Mode = _mode,
                    };

                    // A blank message means the flow continues. Any text is shown as an info alert
                    // instead, and the user stays on this page.
                    if (string.IsNullOrWhiteSpace(response.Message))
                    {
                        await _MvxNavigationService.Navigate<PageModels.Users.SendByMethodPageModel, SendByDetailsParameter>(parameters);
                    }
                    else
                    {
                        AlertHelper.ErrorDisplayAlert(response.Message, AlertType.Info);
                    }
                }
               
            }
        }

        public ICommand AboutCommand
        {
            get
            {
                return _aboutCommand ?? (_aboutCommand = new Command(async () => await ExecuteAboutCommand()));
            }
        }

        protected async Task ExecuteAboutCommand()
        {
            await _MvxNavigationService.Navigate<AboutPageModel>();
        }

        protected override async Task ExecuteBackCommand()
        {
            await _MvxNavigationService.Navigate<LoginPageModel>();
        }

        public override void Prepare(SignUpParameter parameter)
        {
            base.Prepare(parameter);
            // The mode is set after the base preparation has run.
            _mode = parameter.Mode;
        }

        #region Service calls

        private async Task<TokenResponse> RegistrationDpa(RegistrationDpaRequest content)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.RegistrationDpa(content);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            // On failure the shared handler runs and the error is logged. The null return makes
            // ExecuteNextCommand do nothing more.
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling RegistrationDpa:{Message}", response.ResponseMessage);
            return null;
        }
        #endregion

        private bool Validations()
        {
            // Both checks always run, so both error messages can show at once.
            bool result = true;

            if (!ValidHelper.PostcodeValid(PostCode))
            {
                PostcodeErrorMsg = "Invalid postcode";
                // A non-blank postcode with no space gets the more specific space message instead
                // of the generic one.
                if (!string.IsNullOrWhiteSpace(PostCode) && !PostCode.Contains(" "))
                {
                    PostcodeErrorMsg = ValidationMessage.POSTCODE_SPACE_MSG;
                }

                result = false;
            }

            // TryParse writes straight into _customerId, which ExecuteNextCommand then sends. For
            // example, "12345" gives 12345, while "12a45" fails and sets the error.
            if (!int.TryParse(CustomerNumber, out _customerId))
            {
                CustomerNumberErrorMsg = "Invalid customer number";
                result = false;
            }

            return result;
        }
        #endregion
    }
}
