/*
 * Supplies the shared base secure settings behaviour on Android, adding or overriding nothing.
 */
using Zalnetra.Mobile.Common.SecureSettings;

namespace Zalnetra.Mobile.Droid.Native
{
    public class DroidSecureSettingsManager : BaseSecureSettingsManager
    {
        public DroidSecureSettingsManager()
        {
        }
    }
}
