/*
 * One uploaded file with its transaction id, an optional customer id, the file name, an integer
 * status and client id, and an UploadResultDto.
 */
namespace Zalnetra.Mobile.Common.Entities.Upload
{
    public class UploadFileDto
    {
        public string TransactionId { get; set; }

        public int? CustomerId { get; set; }

        public string FileName { get; set; }

        public int StatusId { get; set; }

        public int ClientId { get; set; }

        public UploadResultDto UploadResultViewModel { get; set; }
    }
}
