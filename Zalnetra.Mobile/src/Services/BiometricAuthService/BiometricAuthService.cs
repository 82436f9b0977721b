/*
 * Gates biometric sign-in behind checks on device support, login state and a stored user
 * preference, and tells listeners when the prompt opens and closes. A platform
 * IBiometricAuthentication, resolved from the MvvmCross container at construction, reports the
 * local auth type, and Plugin.Fingerprint shows the actual prompt. Authenticate raises
 * OnDialogFragmentRefresh before and after the prompt. IsAvailableAsync and Authenticate catch
 * exceptions and return false.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Threading.Tasks;
using Zalnetra.Mobile.Common;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Enums;

namespace Zalnetra.Mobile.Services.BiometricAuthService
{
    public partial class AuthEventArgs : EventArgs
    {
        /// <summary>
        /// Null on the event that announces the dialog opening, and on the hide event raised after
        /// an exception.
        /// </summary>
        public FingerprintAuthenticationResult AuthenticationResult { get; set; }
        public bool IsDialogShown { get; set; }
    }

    public class BiometricAuthService : IBiometricAuthService
    {
        private readonly IBiometricAuthentication _specificPlatformBiometricAuth;
        /// <summary>
        /// Backing delegate for the explicitly implemented interface event; listeners tell show
        /// from hide by IsDialogShown.
        /// </summary>
        private EventHandler<AuthEventArgs> _onDialogFragmentRefresh;
        // default config
        private string _reason = "Please use the fingerprint reader to sign in.";

        public BiometricAuthService()
        {
            // Resolution runs in the constructor, so IBiometricAuthentication must already be
            // registered when this service is created.
            _specificPlatformBiometricAuth = Mvx.IoCProvider.Resolve<IBiometricAuthentication>();
        }

        public BiometricAuthService(string reason) : this()
        {
            _reason = reason;
        }
        #region IBiometricAuthService implementation
        // Interface Event 
        event EventHandler<AuthEventArgs> IBiometricAuthService.OnDialogFragmentRefresh
        {
            add
            {
                _onDialogFragmentRefresh += value;
            }
            remove
            {
                _onDialogFragmentRefresh -= value;
            }
        }
        /// <summary>
        /// Navigates only when biometrics are available and returns the navigation service's own
        /// result; otherwise returns false without navigating.
        /// </summary>
        public async Task<bool> AskAllowBiometricsAuth<TViewModel>() where TViewModel : class, IMvxViewModel
        {
            var check = await IsAvailableAsync();
            if (check)
                return await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
            return false;
        }
        #endregion

        #region implemented members of BiometricAuthService
        public async Task<bool> IsAvailableAsync()
        {
            try
            {
                // The single & evaluates both operands, so GetAuthType runs even when the plugin
                // reports no support. Both must hold, and LocalAuthType.None counts as
                // unavailable. Any exception from either call yields false.
                return await CrossFingerprint.Current.IsAvailableAsync(true) & _specificPlatformBiometricAuth.GetAuthType() != (LocalAuthType.None);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> Authenticate()
        {
            try
            {
                // The non-short-circuit & runs all three checks each time. A logged-out user, or
                // one who never enabled biometrics, gets false with no prompt and no event.
                var check = (await IsAvailableAsync()) & IsUserLoggedIn() & AccessFromSettings();
                if (check)
                {
                    // Step 1 : display dialog 
                    SetDisplayDialogFragment(new AuthEventArgs { IsDialogShown = true });

                    var result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Brightside Care", _reason));

                    // Step 2 : hide dialog 
                    SetHideDialogFragment(new AuthEventArgs { IsDialogShown = false, AuthenticationResult = result });

                    // A null result counts as failure.
                    return result != null && result.Authenticated;
                }
            }
            catch (Exception ex)
            {
                // Listeners get a hide event even when the exception came before the show event,
                // so they must cope with hiding a dialog that never opened.
                SetHideDialogFragment(new AuthEventArgs { IsDialogShown = false });
                Crashes.TrackError(ex);
            }

            return false;
        }
        private bool IsUserLoggedIn()
        {
            return ApplicationContext.IsUserLoggedIn;
        }
        private bool AccessFromSettings()
        {
            // get data for biometric use 
            var setting = ApplicationContext.AllowBiometricAuth;
            // An unset preference counts as not allowed.
            return setting.HasValue ? setting.Value : false;
        }

        private void SetDisplayDialogFragment(AuthEventArgs authEventArgs)
        {
            _onDialogFragmentRefresh?.Invoke(this, authEventArgs);
        }

        private void SetHideDialogFragment(AuthEventArgs authEventArgs)
        {
            _onDialogFragmentRefresh?.Invoke(this, authEventArgs);
        }
        #endregion
    }

}
