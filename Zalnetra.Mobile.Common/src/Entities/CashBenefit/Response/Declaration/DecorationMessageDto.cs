/*
 * One message with text, an integer MessageType and a list of MessageLinkDto entries, null unless
 * assigned.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration
{
    public class DecorationMessageDto
    {
        public DecorationMessageDto()
        {
        }

        public string Message { get; set; }
        public int MessageType { get; set; }
        public IList<MessageLinkDto> MessageLinks { get; set; }
    }
}
