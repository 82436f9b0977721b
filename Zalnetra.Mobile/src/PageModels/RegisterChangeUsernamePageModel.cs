/*
 * Lets the user edit a username and checks it with the security service before accepting it.
 * Prepare copies the title and current name from the navigation parameter. SaveCommand runs
 * CheckUsername and, only when the service reports success, writes the name back into that same
 * parameter object and closes the page. Prepare must run before saving, since the save writes into
 * the stored parameter.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ServiceStatusMessage = Zalnetra.Mobile.Common.RestAPI.ServiceStatusMessage<Zalnetra.Mobile.Common.Entities.Policy.Response.PendingChangeDto>;

namespace Zalnetra.Mobile.PageModels
{
    public class RegisterChangeUsernamePageModel : BasePageModel<RegisterChangeUsernameParameter>
    {
        #region Private Variables
        private readonly ISecurityClient _securityClient;
        private string _titlePage;
        private string _userName;
        /// <summary>
        /// Parameter received in Prepare; the accepted username is written into it on save.
        /// </summary>
        private RegisterChangeUsernameParameter _userNameParameter;
        private ICommand _saveCommand;

        #endregion

        #region Constructor
        public RegisterChangeUsernamePageModel(IMvxNavigationService navigationService,
             ISecurityClient securityClient
        )
            : base(navigationService)
        {
            _securityClient = securityClient;
        }
        #endregion

        #region Properties
        public string TitlePage
        {
            get
            {
                return _titlePage;
            }
            set
            {
                _titlePage = value;
                RaisePropertyChanged("TitlePage");
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Created once on first read and then reused; the handler starts the async save
                // without awaiting it.
                return _saveCommand ?? (_saveCommand = new Command(x =>
                {
                    ExecuteSaveCommand();
                }));
            }
        }
        #endregion

        #region Functions
        private async void ExecuteSaveCommand()
        {
            var canUpdate = await CheckUsername(UserName);

            if (canUpdate)
            {
                // Not reached when the check fails, so the parameter keeps its previous username
                // and the page stays open.
                _userNameParameter.Username = UserName;
                await _MvxNavigationService.Close(this);
            }
        }

        public override void Prepare(RegisterChangeUsernameParameter parameter)
        {
            _userNameParameter = parameter;
            TitlePage = _userNameParameter.TitlePage;
            UserName = _userNameParameter.Username;
            base.Prepare(parameter);
        }

        #region Service calls

        private async Task<bool> CheckUsername(string username)
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.CheckUsername(username);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // Any non-blank message is shown as an info alert whether or not the check passed;
                // the entity's Success flag decides the result.
                if (response.Entity is object)
                {
                    if (!string.IsNullOrWhiteSpace(response.Entity.Message))
                    {
                        AlertHelper.ErrorDisplayAlert(response.Entity.Message, AlertType.Info);
                    }
                    return response.Entity.Success;
                }
            }
            else
            {
                // Failed requests go to the shared handler and are logged. Like a successful
                // response with no entity, they yield false.
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling CheckUsername:{Message}", response.ResponseMessage);
            }

            return false;
        }
        #endregion
        #endregion
    }
}
