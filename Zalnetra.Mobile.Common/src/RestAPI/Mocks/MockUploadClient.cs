/*
 * Answers IUploadClient calls with fixed results that are already complete, making no network
 * calls. GetValidationContext returns upload rules built from an embedded JSON string, UploadFiles
 * returns a result built from an empty JSON object, and the token and URL setters only return the
 * client for chaining. Both results are marked as succeeded and converted to DTOs through the base
 * class's Deserialize.
 */
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Entities.Upload;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public class MockUploadClient : BaseMockClient, IUploadClient
    {
        public MockUploadClient() { }

        public Task<ServiceStatusMessage<UploadDetailsDto>> GetValidationContext()
        {
            // Fixed upload rules: a client id and name, a maximum file size of 2, a 100-character
            // file-name limit, at most 6 files, and a list of allowed extensions, each with a MIME
            // type and a byte signature, along with the message shown for each rule.
            var json = "{\n  \"clientId\": 5,\n  \"clientName\": \"Sample Health Receipt Upload\",\n  \"clientReturnUrl\": \"\",\n  \"fileNameMessage\": \"File name can not contain character '.'.\",\n  \"filePasswordProtectedMessage\": \"File is password protected.\",\n  \"maxFileSize\": 2,\n  \"maxFileSizeMessage\": \"Maximum size exceeded.\",\n  \"maxFileNameLength\": 100,\n  \"maxFileNameLengthMessage\": \"File name too long, maximum length is 100 characters.\",\n  \"maxFilesCount\": 6,\n  \"maxFilesCountMessage\": \"A maximum of six receipts can be uploaded.\",\n  \"fileTypes\": [\n    {\n      \"extension\": \".png\",\n      \"mimeType\": \"image/png\",\n      \"signature\": [\n        137,\n        80,\n        78,\n        71,\n        13,\n        10,\n        26,\n        10\n      ]\n    },\n    {\n      \"extension\": \".jpeg\",\n      \"mimeType\": \"image/jpeg\",\n      \"signature\": [\n        255,\n        216,\n        255\n      ]\n    },\n    {\n      \"extension\": \".jpg\",\n      \"mimeType\": \"image/jpeg\",\n      \"signature\": [\n        255,\n        216,\n        255\n      ]\n    },\n    {\n      \"extension\": \".pdf\",\n      \"mimeType\": \"application/pdf\",\n      \"signature\": [\n        37,\n        80,\n        68,\n        70,\n        45\n      ]\n    },\n    {\n      \"extension\": \".bmp\",\n      \"mimeType\": \"image/bmp\",\n      \"signature\": [\n        66,\n        77\n      ]\n    }\n  ],\n  \"fileTypesMessage\": \"We currently support .bmp, .jpg, .png and .pdf file types. Please remove any invalid files.\",\n  \"fileTypesMismatchMessage\": \"File type does not match file extension.\"\n}";

            var deserializedObject = Deserialize<UploadDetailsDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<UploadDetailsDto>
            {
                DidSucceed = true,
                Entity     = deserializedObject
            };

            // The task is completed before it is returned, so an await on it finishes without
            // waiting.
            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<UploadDetailsDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Ignores the token and returns this instance so calls can be chained.
        /// </summary>
        public IUploadClient SetToken(string token)
        {
            return this;
        }

        /// <summary>
        /// The URL is likewise ignored.
        /// </summary>
        public IUploadClient SetUrl(string url)
        {
            return this;
        }

        /// <summary>
        /// The files and IP address are not read, and the result is built from an empty JSON
        /// object.
        /// </summary>
        public Task<ServiceStatusMessage<UploadFileDto>> UploadFiles(PhotoMediaFile[] files, string ipAddress)
        {
            var json = "{}";

            var deserializedObject = Deserialize<UploadFileDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<UploadFileDto>
            {
                DidSucceed = true,
                Entity     = deserializedObject
            };

            var taskCompletionSource = new TaskCompletionSource<ServiceStatusMessage<UploadFileDto>>();
            taskCompletionSource.SetResult(serviceStatusMessage);
            return taskCompletionSource.Task;
        }
    }
}
