/*
 * Identifies one document by DocumentId and PrintJobId, along with a FileName string.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class DocumentRequest
    {
        public int DocumentId { get; set; }

        public int PrintJobId { get; set; }

        public String FileName { get; set; }
    }
}
