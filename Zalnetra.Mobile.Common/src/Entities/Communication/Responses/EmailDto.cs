/*
 * Email content as an HTML string, plus attachments listed as plain strings.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Communication.Responses
{
    public class EmailDto
    {
        public string Html { get; set; }

        public List<string> Attachments { get; set; }
    }
}
