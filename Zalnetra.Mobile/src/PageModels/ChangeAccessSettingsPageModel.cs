/*
 * Backs an access settings page that offers navigation to PIN change and a biometrics switch bound
 * to ApplicationContext. The switch reads the stored flag and treats null as off. Writing the
 * switch saves the context at once. Whether the switch is offered comes from the biometric service
 * created in the constructor.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Services.BiometricAuthService;

namespace Zalnetra.Mobile.PageModels
{
    public class ChangeAccessSettingsPageModel : BasePageModel
    {
        private readonly IBiometricAuthService _biometricAuthService;

        public string ChangePINDescription => $"Change the PIN used to access the app.";
        public string BiometricAuthDescription => $"Please note that by enabling biometrics (Face ID or Fingerprint ID) this will permit all users who have biometrics access on this device to gain access to your private medical details.";

        /// <summary>
        /// Blocks on the async availability check every time the getter is read.
        /// </summary>
        public bool AvailableBiometricAuth => _biometricAuthService.IsAvailableAsync().Result;

        public bool AllowBiometricAuth
        {
            // A flag that was never set (null) reads as false.
            get => (ApplicationContext.AllowBiometricAuth ?? false);
            set
            {
                // Each toggle is written and saved immediately; this page has no separate save
                // step.
                ApplicationContext.AllowBiometricAuth = value;
                ApplicationContext.SaveContext();
                this.RaisePropertyChanged(() => AllowBiometricAuth);
            }
        }

        public ChangeAccessSettingsPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
            PageTitle = "Change Access Settings";
            // The service is constructed here rather than passed in, so its concrete type is fixed
            // by this line.
            _biometricAuthService = new Services.BiometricAuthService.BiometricAuthService();
        }

        private MvxAsyncCommand _navigateToChangePINPageCommand;
        public MvxAsyncCommand NavigateToChangePINPageCommand
        {
            get
            {
                return _navigateToChangePINPageCommand ?? (_navigateToChangePINPageCommand = new MvxAsyncCommand(async () =>
                {
                    await NavigateToChangePINPageClick();
                }));
            }
        }

        private async Task NavigateToChangePINPageClick()
        {
            await _MvxNavigationService.Navigate<ChangePINPageModel>();
        }
    }
}
