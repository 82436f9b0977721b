/*
 * A plain data holder with settable properties for one entry of the member's message list as it
 * comes back in a response; it has no behaviour.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Communication.Responses
{
    /// <summary>
    /// One message in the member's message list.
    /// </summary>
    public class EmailsDto
    {
        public int DocumentId { get; set; }

        public int PrintJobId { get; set; }

        public string Subject { get; set; }

        public string From { get; set; }

        public string To { get; set; }

        public bool HasAttachments { get; set; }

        public DateTime SentDate { get; set; }

        public string SentBy { get; set; }
    }
}
