/*
 * Every helper funnels into SendAsync. SendAsync builds a new HttpClient through
 * GetHttpClientAsync, resolves the URL through GetEndpointPath, sends the request, and on success
 * lets a delegate chosen by the helper read the body. Both virtual hooks read the session through
 * SessionConfiguration, which may start a session on first use. Subclasses such as UploadClient
 * override the hooks to use another URL and token. shouldRefreshToken is only passed through to
 * the token manager.
 */
using MvvmCross;
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.RestAPI.APIClientManager;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI
{
    /// <summary>
    /// Base of the service clients: sends JSON to "{session url}/{service path}/{action}" with the
    /// session's API key and the member's bearer token, and maps every reply or failure into a
    /// ServiceStatusMessage. StatusCode holds the numeric HTTP code; a failed call keeps the body
    /// (or the reason text) in ResponseMessage, and an exception is kept in RaisedException.
    /// </summary>
    public abstract class BaseRestClient
    {
        private readonly string _servicePath;
        private readonly bool   _isSessionClient;

        /// <summary>
        /// A client that is not a session client (isSessionClient false) sends no bearer token.
        /// </summary>
        protected BaseRestClient(string servicePath, bool isSessionClient = true)
        {
            _servicePath     = servicePath;
            _isSessionClient = isSessionClient;
        }

        /// <summary>
        /// A new HttpClient is made for each request and disposed by SendAsync, so headers set here
        /// never carry over to another call.
        /// </summary>
        protected virtual async Task<HttpClient> GetHttpClientAsync(bool shouldRefreshToken)
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The API key header is added even for clients built with isSessionClient false,
            // unless they override this method.
            httpClient.DefaultRequestHeaders.Add("ApiKey-Authorization", await GetAPIKey());

            if (_isSessionClient)
            {
                // The token manager decides from shouldRefreshToken whether it may fetch a new
                // token. A null or empty token leaves the Authorization header unset instead of
                // sending an empty bearer value.
                var token = await Mvx.IoCProvider.Resolve<IAccessTokenManager>().GetAccessToken(shouldRefreshToken);
                if (!string.IsNullOrEmpty(token))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(Constants.Security.AuthScheme, token);
                }
            }

            return httpClient;
        }

        protected virtual async Task<string> GetEndpointPath(string endpoint)
        {
            var session = await GetSessionAsync();
            // TrimEnd prevents a double slash: a Url of "base/" with service "security" and action
            // "login" gives "base/security/login".
            return $"{session.Url.TrimEnd('/')}/{_servicePath}/{endpoint}";
        }

        protected virtual async Task<string> GetAPIKey()
        {
            // GetEndpointPath and GetAPIKey each read the session, so one request waits on the
            // session lock twice.
            var session = await GetSessionAsync();
            return session.ApiKey;
        }

        /// <summary>
        /// Entity stays null, its default, unless the call succeeds, because ReadObject runs only
        /// on a success status.
        /// </summary>
        protected Task<ServiceStatusMessage<T>> MakePostRequestReturnObject<T>(string endpoint, string json, bool shouldRefreshToken = true) where T : class
        {
            return SendAsync<ServiceStatusMessage<T>>(HttpMethod.Post, endpoint, Json(json), shouldRefreshToken, ReadObject);
        }

        protected Task<ServiceStatusMessage<T>> MakeGetRequestReturnObject<T>(string endpoint, bool shouldRefreshToken = true) where T : class
        {
            return SendAsync<ServiceStatusMessage<T>>(HttpMethod.Get, endpoint, null, shouldRefreshToken, ReadObject);
        }

        protected Task<ServiceStatusMessage<T>> MakeRequestReturnObject<T>(HttpMethod method, string endpoint, HttpContent content, bool shouldRefreshToken = true) where T : class
        {
            return SendAsync<ServiceStatusMessage<T>>(method, endpoint, content, shouldRefreshToken, ReadObject);
        }

        protected async Task<ServiceStatusMessage> MakePostRequest(string endpoint, string json, bool shouldRefreshToken = true)
        {
            return await SendAsync<ServiceStatusMessage>(HttpMethod.Post, endpoint, Json(json), shouldRefreshToken, async (result, content) => result.Content = await content.ReadAsStringAsync());
        }

        /// <summary>
        /// Always a ServiceStatusMessage&lt;byte[]&gt;, failures included, since callers cast it with "as".
        /// </summary>
        protected async Task<ServiceStatusMessage> MakePostRequestReturnByteArray(string endpoint, string json, bool shouldRefreshToken = true)
        {
            return await SendAsync<ServiceStatusMessage<byte[]>>(HttpMethod.Post, endpoint, Json(json), shouldRefreshToken, async (result, content) => result.Entity = await content.ReadAsByteArrayAsync());
        }

        /// <summary>
        /// An empty body deserialises to null, leaving Entity null while DidSucceed is true.
        /// Malformed JSON throws, and SendAsync turns that into a failure.
        /// </summary>
        private static async Task ReadObject<T>(ServiceStatusMessage<T> result, HttpContent content) where T : class
        {
            result.Content = await content.ReadAsStringAsync();
            result.Entity  = JsonConvert.DeserializeObject<T>(result.Content);
        }

        private static HttpContent Json(string json)
        {
            return new StringContent(json, Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// A null session becomes an exception here, so the caller's catch records it instead of
        /// the code dereferencing session.Url.
        /// </summary>
        private static async Task<SessionConfigModel> GetSessionAsync()
        {
            return await SessionConfiguration.GetSessionConfigAsync()
                   ?? throw new InvalidOperationException("No session configuration is available.");
        }

        private async Task<TMessage> SendAsync<TMessage>(HttpMethod method, string endpoint, HttpContent content, bool shouldRefreshToken, Func<TMessage, HttpContent, Task> readEntity)
            where TMessage : ServiceStatusMessage, new()
        {
            // Created before the try, so a failure before any response (session, token or network)
            // still returns a message rather than throwing.
            var result = new TMessage();

            try
            {
                // The client, with its API key and token, is built before the URL is resolved, and
                // both happen before sending. Disposing the request also disposes its content.
                using (var httpClient = await GetHttpClientAsync(shouldRefreshToken))
                using (var request = new HttpRequestMessage(method, await GetEndpointPath(endpoint)) { Content = content })
                using (var response = await httpClient.SendAsync(request))
                {
                    // The number is kept as text: a 404 becomes "404".
                    result.StatusCode = ((int)response.StatusCode).ToString();
                    result.DidSucceed = response.IsSuccessStatusCode;

                    if (result.DidSucceed)
                    {
                        result.ResponseMessage = response.ReasonPhrase;
                        await readEntity(result, response.Content);
                    }
                    else
                    {
                        result.Content         = await response.Content.ReadAsStringAsync();
                        // A failure with an empty body falls back to the reason phrase, such as
                        // "Internal Server Error" for a 500; otherwise the body itself is the
                        // message.
                        result.ResponseMessage = string.IsNullOrEmpty(result.Content) ? response.ReasonPhrase : result.Content;
                    }
                }
            }
            catch (Exception ex)
            {
                // Also reached when readEntity throws after DidSucceed was set to true. StatusCode
                // then keeps the code already written, such as "200".
                result.DidSucceed      = false;
                result.ResponseMessage = ex.Message;
                result.RaisedException = ex;
            }

            return result;
        }
    }
}
