/*
 * Backs the settings screen. Each navigation command opens one account or app page: username,
 * access settings, password, about or log viewer. The logout command asks for confirmation before
 * signing out. Logout calls the server with the busy indicator shown. Only a successful response
 * resets the application context; a failure goes through the shared failed-request handling and is
 * logged. The login page opens after a confirmed logout whatever the server answered.
 */
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using System.Threading.Tasks;
using Zalnetra.Mobile.Common.BuildService;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.SecureSettings;
using Zalnetra.Mobile.PageModels.Developer;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Common;

namespace Zalnetra.Mobile.PageModels
{
    /// <summary>
    /// NoHistory keeps this page off the navigation back stack.
    /// </summary>
    [MvxContentPagePresentation(NoHistory = true)]
    public class SettingsPageModel : BasePageModelNavBarPlan
    {
        private readonly ISecurityClient _securityClient;

        private MvxAsyncCommand _navigateToChangeUsernamePageCommand;
        private MvxAsyncCommand _navigateToChangeAccessSettingsPageCommand;
        private MvxAsyncCommand _navigateToChangePasswordPageCommand;

        private MvxAsyncCommand _navigateToAboutPageCommand;
        private MvxAsyncCommand _navigateToLogViewerPageCommand;
        private MvxAsyncCommand _logoutCommand;

        /// <summary>
        /// Each command is created the first time it is read and reused after that.
        /// </summary>
        public MvxAsyncCommand NavigateToChangeAccessSettingsPageCommand =>
            _navigateToChangeAccessSettingsPageCommand ?? (_navigateToChangeAccessSettingsPageCommand = new MvxAsyncCommand(async () => await NavigateToChangeAccessSettingsPageClick()));

        public MvxAsyncCommand NavigateToChangeUsernamePageCommand =>
            _navigateToChangeUsernamePageCommand ?? (_navigateToChangeUsernamePageCommand = new MvxAsyncCommand(async () => await NavigateToChangeUsernamePageClick()));

        public MvxAsyncCommand NavigateToChangePasswordPageCommand =>
            _navigateToChangePasswordPageCommand ?? (_navigateToChangePasswordPageCommand = new MvxAsyncCommand(async () => await NavigateToChangePasswordPageClick()));



        public MvxAsyncCommand NavigateToAboutPageCommand =>
            _navigateToAboutPageCommand ?? (_navigateToAboutPageCommand = new MvxAsyncCommand(async () => await NavigateToAboutPageClick()));
        
        public MvxAsyncCommand NavigateToLogViewerPageCommand =>
            _navigateToLogViewerPageCommand ?? (_navigateToLogViewerPageCommand = new MvxAsyncCommand(async () => await NavigateToLogViewerPageClick()));

        public MvxAsyncCommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new MvxAsyncCommand(async () => await LogOutClick()));

        public SettingsPageModel(IMvxNavigationService mvxNavigationService, IBuildService buildService,
            ISecurityClient securityClient, ISecureSettingsManager secureSettingsManager) 
            : base(mvxNavigationService)
        {
            _securityClient = securityClient;
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }


        private async Task NavigateToChangeUsernamePageClick()
        {
            await _MvxNavigationService.Navigate<ChangeUsernamePageModel>();
        }

        private async Task NavigateToChangeAccessSettingsPageClick()
        {
            await _MvxNavigationService.Navigate<ChangeAccessSettingsPageModel>();
        }

        /// <summary>
        /// Password changes go through the two-factor variant of the change page.
        /// </summary>
        private async Task NavigateToChangePasswordPageClick()
        {
            await _MvxNavigationService.Navigate<ChangePasswordTwoFactorPageModel>();
        }

        private async Task NavigateToAboutPageClick()
        {
            await _MvxNavigationService.Navigate<AboutPageModel>();
        }

        private async Task NavigateToLogViewerPageClick()
        {
            await _MvxNavigationService.Navigate<LogViewerPageModel>();
        }

        private async Task LogOutClick()
        {
            // Returns true only for Yes; No leaves the user on this page.
            var action = await App.Current.MainPage.DisplayAlert("Log Out", "Are you sure you want to log out?", "Yes", "No");

            if (action)
            {
                // Navigation runs after Logout returns, whether or not the server call succeeded.
                await Logout();
                await _MvxNavigationService.Navigate<LoginPageModel>();
            }
        }

        private async Task Logout()
        {
            await _BusyManager.SetBusy();
            var response = await _securityClient.Logout();
            await _BusyManager.SetUnBusy();

            if (!response.DidSucceed)
            {
                // A failed response goes to the base class's validation before it is logged, and
                // the context is left as it was.
                await ValidateFailedServiceRequest(response);

                _Logger.Error("Error calling Logout:{Message}", response.ResponseMessage);
            }
            else
            {
                // The context is cleared only after the server confirms the logout.
                ApplicationContext.ResetContext();
            }
        }
    }
}
