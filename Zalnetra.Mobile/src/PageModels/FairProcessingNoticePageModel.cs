/*
 * Shows the fair processing notice text passed in as a parameter and records the customer's
 * acceptance. Accept saves the acceptance for the stored policy id through the policy client. On
 * success it closes the page and returns true to the caller awaiting a bool result. A failed save
 * or a missing connection sends the user to an error page or the offline page instead. Back
 * navigates to the login page rather than closing this one.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModelParameters;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class FairProcessingNoticePageModel : BasePageModel<FairProcessingNoticePageModelParameters>,
            IMvxViewModel<FairProcessingNoticePageModelParameters, bool>
    {
        public FairProcessingNoticePageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
            PageTitle = "Fair Processing Notice";
        }

        #region Properties

        private string _html;
        public string Html
        {
            get => _html;
            set
            {
                _html = value;
                RaisePropertyChanged(() => Html);
            }
        }

        #endregion

        #region Members

        private int _fairProcessingPolicyId;

        #endregion

        #region Prepare
        /// <summary>
        /// Writes the backing field directly, so no change notification is raised for Html here.
        /// </summary>
        public override void Prepare(FairProcessingNoticePageModelParameters parameter)
        {
            _fairProcessingPolicyId = parameter.FairProcessingPolicyId;
            _html = parameter.Text;
        }

        #endregion

        #region Overriden Methods

        protected override async Task ExecuteBackCommand()
        {
            await _MvxNavigationService.Navigate<LoginPageModel>();
        }

        #endregion

        #region Commands

        MvxAsyncCommand _acceptCommand;
        public MvxAsyncCommand AcceptCommand
        {
            get
            {
                if (_acceptCommand == null)
                    _acceptCommand = new MvxAsyncCommand(() => AcceptClick());

                return _acceptCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Required by the result-returning view model interface. MvvmCross uses it to hand the
        /// close result back to the awaiting Navigate call.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// The busy state is cleared before returning on failure and after Close on success. The
        /// offline branch never sets it.
        /// </summary>
        public async Task AcceptClick()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await _BusyManager.SetBusy();

                var response = await _policyClient.SaveFairProcessingNoticeCustomer(_fairProcessingPolicyId);

                // A failed save requests the error page and leaves this page open.
                if (!response.DidSucceed)
                {
                    await _BusyManager.SetUnBusy();
                    NavigateToErrorPage();
                    return;
                }

                await _MvxNavigationService.Close(this, true);

                await _BusyManager.SetUnBusy();
            }
            else
                NavigateToOfflinePage();
        }

        #endregion
    }
}
