/*
 * Turns named settings into per-environment values from PCLAppConfig's
 * ConfigurationManager.AppSettings. Each public property passes a base key from
 * Constants.ConfigurationKeys to Read. Read asks ConfigurationModesHelper for the current mode and
 * hands key and mode to ReadKeyConf, which builds the suffixed entry name. Nothing is cached, so
 * each property access is a fresh lookup that reflects the mode at that moment.
 */
using PCLAppConfig;
using Zalnetra.Mobile.Common;

namespace Zalnetra.Mobile.Common
{
    /// <summary>
    /// Every value is read from the app settings entry for the current configuration mode.
    /// </summary>
    public static class ConfigurationReader
    {
        /// <summary>
        /// With mode LIVE this reads ExternalApiBaseUrl_LIVE, and the text is returned exactly as
        /// stored, with no change to slashes or spacing.
        /// </summary>
        public static string ExternalApiBaseUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.ExternalApiBaseUrl);
            }
        }
        public static string ForgottenPasswordUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.ForgottenPasswordUrl);
            }
        }

        public static string ForgottenUsernameUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.ForgottenUsernameUrl);
            }
        }

        public static string SignUpUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.SignUpUrl);
            }
        }

        public static string CurrentWebsiteLogonUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.CurrentWebsiteLogonUrl);
            }
        }

        public static string HomeSecureAreaUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.HomeSecureAreaUrl);
            }
        }

        /// <summary>
        /// Returned as raw text rather than a bool. The entry read is NotFirstRun_&lt;mode&gt;,
        /// because the base key is NotFirstRun.
        /// </summary>
        public static string NotFirstRunSetting
        {
            get
            {
                return Read(Constants.ConfigurationKeys.NotFirstRunSetting);
            }
        }

        public static string ZalnetraWebsiteUrl
        {
            get
            {
                return Read(Constants.ConfigurationKeys.ZalnetraWebsiteUrl);
            }
        }

        public static string GALLATROPrivacyLink
        {
            get
            {
                return Read(Constants.ConfigurationKeys.GALLATROPrivacyLink);
            }
        }
        public static string GALLATROWebsiteLink
        {
            get
            {
                return Read(Constants.ConfigurationKeys.GALLATROWebsiteLink);
            }
        }

        /// <summary>
        /// The mode is fetched on every call, so switching it changes which entry the next property
        /// read returns.
        /// </summary>
        private static string Read(string key)
        {
            // Read for the current appsettings config mode
            return ReadKeyConf(key, ConfigurationModesHelper.GetCurrentConfigMode);

        }

        private static string ReadKeyConf(string key, Constants.ConfigurationModes configMode)
        {
            // For example, SignUpUrl in TEST mode reads "SignUpUrl_TEST". A missing entry gives
            // null from the AppSettings indexer.
            return ConfigurationManager.AppSettings[key + "_" + configMode.ToString()];
        }
    }
}
