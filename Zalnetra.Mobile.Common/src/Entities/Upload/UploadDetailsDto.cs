/*
 * Upload settings for a client: its id, name and return URL, then the limits on file size,
 * file-name length and file count, each with its message. It also holds the accepted and
 * selectable-only FileType arrays, plus messages for file names, password-protected files, file
 * types and type mismatches.
 */
namespace Zalnetra.Mobile.Common.Entities.Upload
{
    public class UploadDetailsDto
    {
        public int ClientId { get; set; }

        public string ClientName { get; set; }

        public string ClientReturnUrl { get; set; }

        public string FileNameMessage { get; set; }

        public string FilePasswordProtectedMessage { get; set; }

        public int MaxFileSize { get; set; }

        public string MaxFileSizeMessage { get; set; }

        public int MaxFileNameLength { get; set; }

        public string MaxFileNameLengthMessage { get; set; }

        public int MaxFilesCount { get; set; }

        public string MaxFilesCountMessage { get; set; }

        public FileType[] FileTypes { get; set; }

        public FileType[] SelectableOnlyFileTypes { get; set; }

        public string FileTypesMessage { get; set; }

        public string FileTypesMismatchMessage { get; set; }
    }
}
