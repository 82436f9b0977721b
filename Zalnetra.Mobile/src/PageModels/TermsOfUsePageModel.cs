/*
 * Backs the full terms-of-use page. Two commands open the privacy-policy and website-terms links
 * from configuration through the platform. Back closes this page to return to the disclaimer.
 * Agree follows the same connectivity, blocked-app, acceptance and landing-page steps as the
 * disclaimer page.
 */
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.PageModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class TermsOfUsePageModel : BasePageModel
    {
        private Command _openGALLATROPrivacyPolicyLink;

        private Command _openGALLATROWebsiteTermsLink;

        private Command _backNavigateCommand;

        private Command _agreeCommand;

        public TermsOfUsePageModel(IMvxNavigationService mvxNavigationService)
            : base(mvxNavigationService)
        {
            // The back text names the disclaimer because this page is closed back onto it.
            BackTextNavBar = "Back to Disclaimer";
        }

        public ICommand OpenGALLATROPrivacyPolicyLink
        {
            get { return _openGALLATROPrivacyPolicyLink ?? (_openGALLATROPrivacyPolicyLink = new Command(x => ExecuteOpenGALLATROPrivacyPolicyLink())); }
        }

        public ICommand OpenGALLATROWebsiteTermsLink
        {
            get { return _openGALLATROWebsiteTermsLink ?? (_openGALLATROWebsiteTermsLink = new Command(x => ExecuteOpenGALLATROWebsiteTermsLink())); }
        }

        public ICommand BackNavigateCommand
        {
            get { return _backNavigateCommand ?? (_backNavigateCommand = new Command(x => BackNavigate())); }
        }

        public ICommand AgreeCommand
        {
            get { return _agreeCommand ?? (_agreeCommand = new Command(x => ExecuteAgreeCommand())); }
        }

        private void ExecuteOpenGALLATROPrivacyPolicyLink()
        {
            // The link is read from ConfigurationReader; new Uri throws if the configured value is
            // not an absolute URI.
            Device.OpenUri(new System.Uri(ConfigurationReader.GALLATROPrivacyLink));
        }

        private void ExecuteOpenGALLATROWebsiteTermsLink()
        {
            Device.OpenUri(new System.Uri(ConfigurationReader.GALLATROWebsiteLink));
        }

        private void BackNavigate()
        {
            // Close is not awaited, so the command returns before the page has closed.
            _MvxNavigationService.Close(this);
        }

        private async void ExecuteAgreeCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                NavigateToOfflinePage();
            }
            else
            {
                // Runs only when connected; offline users go to the offline page without this
                // check.
                if (ApplicationContext.IsAppBlocked())
                {
                    this.NavigateToErrorPage();
                    return;
                }

                // Acceptance is set before busy is shown and before navigation, in the same order
                // as the disclaimer page's agree flow.
                ApplicationContext.IsTermsAndConditionsAccepted = true;

                await _BusyManager.SetBusy();

                await NavigateToLandingPage();

                await _BusyManager.SetUnBusy();
            }
        }
    }
}
