/*
 * Upload outcome: a success flag, a return URL and validation error messages.
 */
namespace Zalnetra.Mobile.Common.Entities.Upload
{
    public class UploadResultDto
    {
        public bool Success { get; set; }

        public string ReturnUrl { get; set; }

        public string[] ValidationErrors { get; set; }
    }
}
