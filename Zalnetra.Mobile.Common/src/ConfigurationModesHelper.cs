using Zalnetra.Mobile.Common;
namespace Zalnetra.Mobile.Common
{
    public class ConfigurationModesHelper
    {
        // ======= TO CHANGE ENVIRONMENT DO CHANGES HERE ONLY
        public static Constants.ConfigurationModes GetCurrentConfigMode
        {
            get
            {
                // The name of the returned mode is appended to every configuration key that
                // ConfigurationReader looks up.
                return Constants.ConfigurationModes.TEST;
            }
        }
    }
}
