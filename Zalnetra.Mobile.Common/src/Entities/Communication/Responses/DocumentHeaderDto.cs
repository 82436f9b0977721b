/*
 * Describes one document header: ids that link the document, its parent, job and customer, plus
 * subject, parties, file data, category, action and dates.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Communication.Responses
{
    public class DocumentHeaderDto
    {
        public Int32 DocumentId { get; set; }

        public Int32 ParentDocumentId { get; set; }

        public Int32 JobCustomerId { get; set; }

        public String EntryType { get; set; }

        public Int32 JobId { get; set; }

        public DateTime CreatedDate { get; set; }

        public String Subject { get; set; }

        /// <summary>
        /// Read is a string here, unlike the nullable Boolean filter in EmailsRequest.
        /// </summary>
        public String Read { get; set; }

        public String From { get; set; }

        public String To { get; set; }

        public String ParentTo { get; set; }

        public String FileName { get; set; }

        public String FileType { get; set; }

        public Boolean HasAttachments { get; set; }

        public String Category { get; set; }

        public String Action { get; set; }

        public String JobContact { get; set; }

        /// <summary>
        /// SentDate and RepliedDate are non-nullable, so an unset value stays DateTime.MinValue.
        /// </summary>
        public DateTime SentDate { get; set; }

        public DateTime RepliedDate { get; set; }

        public Int32 ActionedBy { get; set; }

        public String ContactName { get; set; }
    }
}
