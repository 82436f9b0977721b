/*
 * Backs the disclaimer shown before the terms of use and holds the username and password handed
 * over by navigation. Agreeing first checks connectivity and whether the app is blocked, and goes
 * to the offline or error page in those cases. Otherwise it records acceptance of the terms and
 * opens the landing page with the busy indicator shown. Other commands open the full terms page or
 * go back to sign in.
 */
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Windows.Input;
using Zalnetra.Mobile.Common;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class TermsOfUseDisclaimerPageModel : BasePageModel<TermsOfUseDisclaimerPageModelParameters>
    {
        private Command _goToTermsOfUseCommand;

        private Command _agreeCommand;

        private Command _backToSignInCommand;

        public string InfoText { get; set; } = "Information provided by or data derived from GALLATRO Health must not be used or disclosed except as permitted.";

        public string InfoTermsText { get; set; } = "Your use of GALLATRO Health is governed by these ";

        public TermsOfUseDisclaimerPageModel(IMvxNavigationService mvxNavigationService) 
            : base(mvxNavigationService)
        {
            
        }

        public ICommand GoToTermsOfUseCommand
        {
            get { return _goToTermsOfUseCommand ?? (_goToTermsOfUseCommand = new Command(x => ExecuteGoToTermsOfUseCommand())); }
        }

        public ICommand AgreeCommand
        {
            get { return _agreeCommand ?? (_agreeCommand = new Command(x => ExecuteAgreeCommand())); }
        }

        public ICommand BackToSignInCommand
        {
            get { return _backToSignInCommand ?? (_backToSignInCommand = new Command(x => BackToSignIn())); }
        }

        /// <summary>
        /// Filled by Prepare from the navigation parameter.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        private async void ExecuteAgreeCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                NavigateToOfflinePage();
            }
            else
            {
                // Checked only when connected; a blocked app goes to the error page without
                // recording acceptance.
                if (ApplicationContext.IsAppBlocked())
                {
                    this.NavigateToErrorPage();
                    return;
                }

                // Acceptance is recorded before navigation starts.
                ApplicationContext.IsTermsAndConditionsAccepted = true;

                await _BusyManager.SetBusy();

                await NavigateToLandingPage();

                // Busy is cleared only after the landing navigation finishes.
                await _BusyManager.SetUnBusy();
            }
        }

        private async void BackToSignIn()
        {
            await _MvxNavigationService.Navigate<LoginPageModel>();
        }

        private void OnRelogin()
        {
            _BusyManager.SetUnBusy();

            _MvxNavigationService.Navigate<LoginPageModel>();
        }

        /// <summary>
        /// The exception is not examined; the target page depends only on connectivity at that
        /// moment.
        /// </summary>
        private void OnErrorLogin(Exception exception)
        {
            _BusyManager.SetUnBusy();

            if (!CrossConnectivity.Current.IsConnected)
            {
                this.NavigateToOfflinePage();

                return;
            }

            this.NavigateToErrorPage();
        }

        private async void ExecuteGoToTermsOfUseCommand()
        {
            await _MvxNavigationService.Navigate<TermsOfUsePageModel>();
        }


        public override void Prepare(TermsOfUseDisclaimerPageModelParameters parameter)
        {
            // Only the credentials are taken from the parameter; base.Prepare is not called here.
            this.UserName = parameter.Username;
            this.Password = parameter.Password;
        }
    }
}
