/*
 * Identifies a single email by its document id and print job id.
 */
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class EmailRequest
    {
        public int DocumentId { get; set; }
        public int PrintJobId { get; set; }
    }
}
