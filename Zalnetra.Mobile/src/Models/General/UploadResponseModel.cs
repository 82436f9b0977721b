namespace Zalnetra.Mobile.Models.General
{
    /// <summary>
    /// Result of an upload: IsSuccess once it is accepted and saved, else the server's errors.
    /// </summary>
    public class UploadResponseModel
    {
        public string[] Errors { get; set; }

        public bool IsSuccess { get; set; }
    }
}
