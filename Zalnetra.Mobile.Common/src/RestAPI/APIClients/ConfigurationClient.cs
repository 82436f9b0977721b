/*
 * Fetches the session configuration for the running app version and maps it into a
 * SessionConfigModel that carries the matching environment API key. StartSession drives the flow:
 * it calls GetConfigurationForAppVersion, which posts the version string to "environment" and
 * converts the reply, and only on success passes the result to
 * APIClientManager.SessionConfiguration.SetSessionUrl. The overridden HttpClient, endpoint path
 * and API key hooks send these calls to the base service URL plus "api" using the configuration
 * key from secure settings, independent of any session already set.
 */
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.BuildService;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.Entities.Configuration.Requests;
using Zalnetra.Mobile.Common.RestAPI.APIClientManager;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.SecureSettings;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Responses = Zalnetra.Mobile.Common.Entities.Configuration.Responses;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    public class ConfigurationClient : BaseRestClient, IConfigurationClient
    {
        private readonly ISecureSettingsManager   _secureSettingsManager;
        private readonly IBuildService            _buildService;
        /// <summary>
        /// Count of one, so only one GetHttpClientAsync call at a time reads settings and builds a
        /// client.
        /// </summary>
        private readonly SemaphoreSlim            _asyncLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Passes "api" and false to the base constructor; the overrides below supply the actual
        /// address and key.
        /// </summary>
        public ConfigurationClient(ISecureSettingsManager secureSettingsManager, IBuildService buildService) : base
            ("api", false)
        {
            _secureSettingsManager = secureSettingsManager;
            _buildService          = buildService;
        }

        public async Task<ServiceStatusMessage<SessionConfigModel>> GetConfigurationForAppVersion()
        {
            var settings      = await _secureSettingsManager.GetSecureSettingsAsync();
            // Builds a label from the build service, e.g. version "2.3" and build "41" give "V2.3
            // (41)".
            var versionNumber = $"V{_buildService.GetVersion()} ({_buildService.GetBuild()})";

            var deviceVersion = new VersionRequest { VersionNumber = versionNumber };
            var requestJson   = JsonConvert.SerializeObject(deviceVersion);
            var response = await MakePostRequestReturnObject<Responses.SessionConfigurationDto>(
                "environment",
                requestJson);

            // Success flag and exception are copied as they are; on failure Entity is usually
            // null, and GetConfigFromResponse then returns null.
            return new ServiceStatusMessage<SessionConfigModel>()
            {
                DidSucceed      = response.DidSucceed,
                RaisedException = response.RaisedException,
                Entity          = GetConfigFromResponse(settings, response.Entity)
            };
        }

        /// <summary>
        /// A new HttpClient is built on every call and the refresh flag is not consulted.
        /// </summary>
        protected override async Task<HttpClient> GetHttpClientAsync(bool shouldRefreshToken)
        {
            await _asyncLock.WaitAsync();

            try
            {
                var settings           = await _secureSettingsManager.GetSecureSettingsAsync();
                var baseServiceUrl     = settings.BaseServiceUrl;
                var apiKey             = settings.EnvironmentApiKeyForConfiguration;

                var httpClient = new HttpClient();
                var uriBuilder = new UriBuilder(new Uri(baseServiceUrl));
                // Appends to the existing path, so the base URL's path needs a trailing slash:
                // path "/" becomes "/api".
                uriBuilder.Path += "api";
                httpClient.BaseAddress = uriBuilder.Uri;
                // Clearing first leaves only the JSON Accept header and the API key header below.
                httpClient.DefaultRequestHeaders.Clear();
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient
                   .DefaultRequestHeaders
                   .Accept
                   .Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Add("ApiKey-Authorization", apiKey);

                return httpClient;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Released in finally so a failed settings read or bad URL cannot leave the
                // semaphore held for later calls.
                _asyncLock.Release();
            }
        }

        protected override async Task<string> GetEndpointPath(string endpoint)
        {
            var settings   = await _secureSettingsManager.GetSecureSettingsAsync();
            var uriBuilder = new UriBuilder(new Uri(settings.BaseServiceUrl));
            uriBuilder.Path = uriBuilder.Path + "api/" + endpoint;
            return uriBuilder.Uri.ToString();
        }

        public async Task StartSession()
        {
            var response = await GetConfigurationForAppVersion();

            // On failure nothing is recorded and no error is raised, so the caller cannot tell
            // from this method whether a session URL was set.
            if (response.DidSucceed)
            {
                APIClientManager.SessionConfiguration.SetSessionUrl(response.Entity);
            }
        }

        /// <summary>
        /// Always the configuration key, never one of the per-environment keys chosen in
        /// GetConfigFromResponse.
        /// </summary>
        protected override async Task<string> GetAPIKey()
        {
            var settings           = await _secureSettingsManager.GetSecureSettingsAsync();
            return settings.EnvironmentApiKeyForConfiguration;
        }

        private SessionConfigModel GetConfigFromResponse
            (SecureSettings.SecureSettings                  settings,
             Responses.SessionConfigurationDto              response)
        {
            SessionConfigModel result = null;

            if (response != null)
            {
                result             = new SessionConfigModel();
                result.Url         = response.BaseUrl;
                result.Environment = response.Name;

                // Lower-cased first so the name matches case-insensitively, e.g. "Live" selects
                // the production key.
                switch (response.Name.ToLower())
                {
                    case "development":
                        result.ApiKey = settings.EnvironmentApiKeyForDevelopment;
                        break;
                    case "rc":
                        result.ApiKey = settings.EnvironmentApiKeyForReleaseCandidate;
                        break;
                    // "nobuildfound" shares the test key with "test".
                    case "nobuildfound":
                    case "test":
                        result.ApiKey = settings.EnvironmentApiKeyForTest;
                        break;
                    case "live":
                        result.ApiKey = settings.EnvironmentApiKeyForProduction;
                        break;
                    // Any unrecognised environment name also falls back to the test key.
                    default:
                        result.ApiKey = settings.EnvironmentApiKeyForTest;
                        break;
                }
            }

            return result;
        }
    }
}
