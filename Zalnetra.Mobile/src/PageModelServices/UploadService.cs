/*
 * Uploads files for a customer and transaction. It first obtains an upload access token from the
 * security client and points the shared upload client at the returned URL and token. It then
 * converts and shrinks files, uploads them, and records the upload through the policy client.
 * GetValidationContext and UploadFiles both go through GetUploadClient, so each call fetches a
 * fresh token first. Failures are logged, and failures of the token and save steps also go to
 * ValidateFailedServiceRequest. Callers get null, or a result not marked successful, rather than
 * an exception.
 */
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Logging;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Entities.Upload;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Models.CashBenefit;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Models.General;
using Zalnetra.Mobile.Common;
using Xamarin.Forms;
using System.Linq;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.PageModelServices
{
    public class UploadService : BaseService
    {
        private readonly ISecurityClient _securityClient;
        /// <summary>
        /// One injected instance, re-pointed at a new URL and token on every GetUploadClient call.
        /// </summary>
        private readonly IUploadClient _uploadClient;
        private readonly IPolicyClient _policyClient;
        private readonly IIPAddressManager _iIPAddressManager;
        private readonly IImageService _imageService;

        public UploadService(IMvxLog logger, IMvxNavigationService mvxNavigationService,
            IIPAddressManager iIPAddressManager, ISecurityClient securityClient,
            IPolicyClient policyClient, IUploadClient uploadClient, IImageService imageService)
            : base(logger, mvxNavigationService)
        {
            _securityClient = securityClient;
            _policyClient = policyClient;
            _iIPAddressManager = iIPAddressManager;
            _uploadClient = uploadClient;
            _imageService = imageService;
        }

        public async Task<UploadDetailsDto> GetValidationContext(int customerId, string transactionId)
        {
            var client = await GetUploadClient(customerId, transactionId);
            // Null means no token was obtained; that failure was already handled in
            // UploadAccessToken.
            if (client == null) return null;
            var response = await client.GetValidationContext();

            if (response.DidSucceed) return response.Entity;

            Logger.Error("Error calling GetValidationContext:" +
                                      response.ResponseMessage);

            return null;
        }

        public async Task<UploadResponseModel> UploadFiles(int customerId, string transactionId, PhotoMediaFile[] files, int maxFileSize)
        {
            // Returned as it is on every failure path. IsSuccess is set to true only after the
            // save succeeds.
            UploadResponseModel result = new UploadResponseModel();

            var client = await GetUploadClient(customerId, transactionId);
            if (client == null) return result;

            var ipAddress = _iIPAddressManager.GetIPAddress();

            // Null or empty files skip conversion and are passed to the upload client unchanged.
            if(files != null && files.Any())
            {
                foreach(var file in files)
                {
                    // HEIC content in any casing, e.g. "image/HEIC", is converted to JPEG bytes
                    // and given a new GUID file name.
                    if (file.ContentType.ToLower().EndsWith("heic"))
                    {
                        file.Data = _imageService.GetJpgFromHEIC(file.Data);
                        file.ContentType = "image/jpeg";
                        file.FileName = $"{System.Guid.NewGuid()}.jpeg";

                    }

                    //resize images here
                    if(file.Size > maxFileSize && file.MediaType == MediaType.Photo)
                    {
                        // Resizes with the ratio maxFileSize divided by the current Size, then
                        // recomputes Size in megabytes from the new byte length. This repeats
                        // until Size is no longer above maxFileSize. Only photos are resized;
                        // other media types over the limit are uploaded as they are.
                        do
                        {
                            file.Data = _imageService.ResizeImage(file.Data, maxFileSize/file.Size);
                            file.Size = FormsCamera.ConvertBytesToMegabytes(file.Data.Length);
                        } while (file.Size > maxFileSize);

                        file.ContentType = "image/jpeg";
                        // Keeps the text before the first dot, so "scan.v2.png" becomes
                        // "scan.jpeg".
                        file.FileName = file.FileName.Split('.').First() + ".jpeg";
                    }
                }
            }

            // The device IP address is sent along with the files.
            var response = await client.UploadFiles(files, ipAddress);

            if (response.DidSucceed)
            {
                UploadFileDto uploadData = response.Entity;

                // A missing upload result is not treated as a validation failure, so the flow goes
                // on to the save step.
                var uploadResult = uploadData?.UploadResultViewModel;

                // On validation failure the errors are copied to the result and nothing is saved.
                if (uploadResult != null && !uploadResult.Success)
                {
                    result.Errors = uploadResult.ValidationErrors;
                    return result;
                }

                var uploadResponse = await _policyClient.SaveFileUpload(uploadData);

                if (uploadResponse.DidSucceed)
                {
                    result.IsSuccess = true;
                    return result;
                }

                // A failed save can send the user to login or show an alert before logging. A
                // failed upload in the branch below is only logged.
                await ValidateFailedServiceRequest(uploadResponse);

                Logger.Error("Error calling UploadFiles:" +
                             uploadResponse.ResponseMessage);
            }
            else
            {
                Logger.Error("Error calling UploadFiles:" +
                             response.ResponseMessage);
            }
            return result;
        }

        private async Task<IUploadClient> GetUploadClient(int customerId, string transactionId)
        {
            IUploadClient uploadClient = null;

            //first get the security token
            var uploadAccess = await this.UploadAccessToken(customerId, transactionId);

            if (uploadAccess != null)
            {
                // Reconfigures the shared client in place, then hands back that same instance.
                _uploadClient.SetUrl(uploadAccess.UploadUrl).SetToken(uploadAccess.Token);

                uploadClient = _uploadClient;
            }

            return uploadClient;
        }

        private async Task<UploadAccessTokenDto> UploadAccessToken(int customerId, string transactionId)
        {
            var request = new UploadAccessTokenRequest
            {
                CustomerId = customerId,
                TransactionId = transactionId
            };

            var response = await _securityClient.UploadAccessToken(request);

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            // Token failures go through the shared handler, so an expired login sends the user to
            // the login page before null is returned.
            await ValidateFailedServiceRequest(response);

            Logger.Error("Error calling UploadAccessToken:" +
                                      response.ResponseMessage);

            return null;
        }
    }
}
