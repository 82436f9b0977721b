/*
 * Reports which local authentication the device offers by asking the fingerprint compatibility
 * manager, bound to the application context captured at construction; only a detected sensor with
 * at least one enrolled fingerprint yields TouchId.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.Hardware.Fingerprint;
using Zalnetra.Mobile.Enums;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.Droid.Services
{
    public class BiometricAuthenticationDroid : IBiometricAuthentication
    {
        private readonly Context _context;
        public BiometricAuthenticationDroid()
        {
            _context = Application.Context;
        }

        public LocalAuthType GetAuthType()
        {
            var fingerPrintManagerCompat = FingerprintManagerCompat.From(_context);
            if (fingerPrintManagerCompat.IsHardwareDetected)
            {
                // Hardware alone is not enough: a sensor with no enrolled fingerprints falls
                // through to None.
                if (fingerPrintManagerCompat.HasEnrolledFingerprints)
                {
                    return LocalAuthType.TouchId;
                }
            }

            return LocalAuthType.None;
        }
    }
}
