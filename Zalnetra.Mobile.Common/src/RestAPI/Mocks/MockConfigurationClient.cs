/*
 * Builds a successful session configuration locally instead of calling a service. StartSession
 * fetches it and passes its entity to the shared APIClientManager session configuration, so the
 * session URL becomes the app's external API base URL.
 */
using Zalnetra.Mobile.Common.BuildService;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.SecureSettings;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public class MockConfigurationClient : IConfigurationClient
    {
        private readonly ISecureSettingsManager _secureSettingsManager;
        private readonly IBuildService _buildService;
        private readonly SemaphoreSlim _asyncLock = new SemaphoreSlim(1, 1);

        public MockConfigurationClient(ISecureSettingsManager secureSettingsManager, IBuildService buildService)
        {
            _secureSettingsManager = secureSettingsManager;
            _buildService = buildService;
        }

        /// <summary>
        /// Answers with the app's configured service URL, as a test environment.
        /// </summary>
        public Task<ServiceStatusMessage<SessionConfigModel>> GetConfigurationForAppVersion()
        {
            var serviceStatus = new ServiceStatusMessage<SessionConfigModel>
            {
                DidSucceed = true,
                Entity = new SessionConfigModel { Url = ConfigurationReader.ExternalApiBaseUrl, Environment = "Test" }
            };

            // The result is set before the task is returned, so callers get an already completed
            // task and an await on it continues without yielding.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<SessionConfigModel>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        public async Task StartSession()
        {
            var response = await GetConfigurationForAppVersion();

            // This check passes on every call here, because GetConfigurationForAppVersion always
            // sets DidSucceed to true.
            if (response.DidSucceed)
            {
                APIClientManager.SessionConfiguration.SetSessionUrl(response.Entity);
            }
        }
    }
}
