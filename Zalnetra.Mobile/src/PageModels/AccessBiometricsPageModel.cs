/*
 * Asks the user whether to allow biometric sign-in on this device, saves the answer, and then
 * routes onward. Both commands first persist the choice through ApplicationContext. Accepting then
 * loads the user's plans under a busy indicator. With several plans it opens plan selection; with
 * one plan it stores that plan's settings and goes to the landing page. Declining goes straight to
 * the landing page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.PageModels
{
    [MvxContentPagePresentation(NoHistory = true)]
    public class AccessBiometricsPageModel : BasePageModel
    {
        private string _titleAccessBiometric;
        private bool _isFingerprint;
        public bool IsFingerprint
        {
            get => _isFingerprint;
            set
            {
                _isFingerprint = value;
                RaisePropertyChanged(() => IsFingerprint);
            }
        }

        public string TitleAccessBiometric => "Do you wish to enable Biometrics (Face ID or Fingerprint ID) for this device?";
        public string DescAccessBiometric => "Please note that by enabling biometrics (Face ID or Fingerprint ID) this will permit all users who have biometrics access on this device to gain access to your private medical details.";

        public AccessBiometricsPageModel(IMvxNavigationService mvxNavigationService, IBiometricAuthentication biometricAuthentication) : base(mvxNavigationService)
        {
        }

        /// <summary>
        /// Built on first read and reused afterwards, so bindings get the same command instance.
        /// </summary>
        MvxAsyncCommand _useClickCommand;
        public MvxAsyncCommand UseClickCommand
        {
            get
            {
                return _useClickCommand ?? (_useClickCommand = new MvxAsyncCommand(async () =>
                {
                    await UseClick();
                }));
            }
        }

        /// <summary>
        /// The choice is saved first, so it is stored whether or not plan loading leads to a
        /// navigation.
        /// </summary>
        async Task UseClick()
        {
            SetAllowBiometricAuth(true);
            await NavigateToHome();
        }

        MvxAsyncCommand _dontUseClickCommand;
        public MvxAsyncCommand DontUseClickCommand
        {
            get
            {
                return _dontUseClickCommand ?? (_dontUseClickCommand = new MvxAsyncCommand(async () =>
                {
                    await DontUseClick();
                }));
            }
        }

        async Task DontUseClick()
        {
            SetAllowBiometricAuth(false);
            await NavigateToLandingPage();
        }

        /// <summary>
        /// Plans are loaded between SetBusy and SetUnBusy. A null or empty list causes no
        /// navigation, so the user stays on this page. Two or more plans open plan selection with
        /// the full list and false as the backButton value. Exactly one plan is applied here
        /// without asking.
        /// </summary>
        private async Task NavigateToHome()
        {
            await _BusyManager.SetBusy();

            var products = await LoadProducts();

            await _BusyManager.SetUnBusy();

            if (products != null)
            {
                if (products.Count > 1)
                {
                    await _MvxNavigationService.Navigate<SelectPlanPageModel, (bool backButton, List<LoginPolicyDto> policies)>(
                        (false, products));
                }
                else if (products.Count == 1)
                {
                    // Only a list with exactly one plan reaches this branch, so FirstOrDefault
                    // returns that plan.
                    var product = products.FirstOrDefault();
                    // Stores the single plan's id on this page model and in the app-wide
                    // CustomerGlobalSettings, alongside its protocol flag and name.
                    PolicyId = product.PolicyId;
                    App.Current.CustomerGlobalSettings.PolicyId = product.PolicyId;

                    App.Current.CustomerGlobalSettings.IsProtocolProduct = product.IsProtocol;
                    App.Current.CustomerGlobalSettings.ProductName = product.Name;

                    // The null-conditional call skips branding when no branding service is
                    // present.
                    _brandingService?.SetBranding(product.CustomBranding, product.IsProtocol);

                    await NavigateToLandingPage();
                }
            }

            await _BusyManager.SetUnBusy();
        }

        /// <summary>
        /// The flag is written and saved immediately, so it is persisted before the caller
        /// navigates.
        /// </summary>
        private void SetAllowBiometricAuth(bool value)
        {
            ApplicationContext.AllowBiometricAuth = value;
            ApplicationContext.SaveContext();
        }
    }
}
