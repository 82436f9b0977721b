/*
 * Holds the settings values that BaseSecureSettingsManager deserializes from the decrypted JSON by
 * property name, plus the exception it raises when loading fails.
 */
using System;

namespace Zalnetra.Mobile.Common.SecureSettings
{
    public class SecureSettings
    {
        public string PassPhrase { get; set; }
        public string TargetEnvironment { get; set; }
        public string EnvironmentApiKeyForConfiguration { get; set; }
        public string EnvironmentApiKeyForTest { get; set; }
        public string EnvironmentApiKeyForProduction { get; set; }
        public string EnvironmentApiKeyForDevelopment { get; set; }
        public string EnvironmentApiKeyForReleaseCandidate { get; set; }

        public string BaseServiceUrl { get; set; }

        public string InitialAuthToken { get; set; }
    }

    public class SecureSettingsInitialisationException : Exception
    {
        /// <summary>
        /// The fixed message points callers to InnerException, which holds the original failure
        /// from reading, decrypting or deserializing.
        /// </summary>
        public SecureSettingsInitialisationException(Exception innerException)
            : base("Failed to load secure settings, see inner exception for additional details.", innerException)
        {

        }
    }
}
