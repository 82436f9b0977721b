using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Entities.Upload;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    /// <summary>
    /// Client for the receipt upload service. Its URL and token come from the security service's
    /// upload access token, not from the session, so they are set before each use.
    /// </summary>
    public class UploadClient : BaseRestClient, IUploadClient
    {
        private string _url;
        private string _token;

        public UploadClient() : base("", false) { }

        public IUploadClient SetUrl(string url)
        {
            _url = url;
            return this;
        }

        public IUploadClient SetToken(string token)
        {
            _token = token;
            return this;
        }

        public async Task<ServiceStatusMessage<UploadDetailsDto>> GetValidationContext()
        {
            return await MakeGetRequestReturnObject<UploadDetailsDto>("getValidationContext", false);
        }

        /// <summary>
        /// Sends the files as one multipart form, a "files" part each, with the device's IP address.
        /// </summary>
        public async Task<ServiceStatusMessage<UploadFileDto>> UploadFiles(PhotoMediaFile[] files, string ipAddress)
        {
            var content = new MultipartFormDataContent();
            foreach (var file in files)
            {
                var fileContent = new ByteArrayContent(file.Data);
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(file.ContentType);
                content.Add(fileContent, "files", file.FileName);
            }
            content.Add(new StringContent(ipAddress ?? string.Empty), "ipAddress");

            return await MakeRequestReturnObject<UploadFileDto>(HttpMethod.Post, "uploadFiles", content, false);
        }

        protected override Task<HttpClient> GetHttpClientAsync(bool shouldRefreshToken)
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(Constants.Security.AuthScheme, _token);
            return Task.FromResult(httpClient);
        }

        protected override Task<string> GetEndpointPath(string endpoint)
        {
            return Task.FromResult($"{_url.TrimEnd('/')}/{endpoint}");
        }
    }
}
