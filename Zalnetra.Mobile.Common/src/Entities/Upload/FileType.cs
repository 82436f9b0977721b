/*
 * A file type given by its extension, its MIME type and its signature bytes.
 */
namespace Zalnetra.Mobile.Common.Entities.Upload
{
    public class FileType
    {
        public string Extension { get; set; }

        public string MimeType { get; set; }

        public byte[] Signature { get; set; }
    }
}
