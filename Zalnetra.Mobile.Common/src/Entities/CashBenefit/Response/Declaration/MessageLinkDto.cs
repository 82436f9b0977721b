/*
 * One link on a message: a Placeholder string, the text to display, an integer LinkType and the
 * Link value.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration
{
    public class MessageLinkDto
    {
        public MessageLinkDto()
        {
        }

        public string Placeholder { get; set; }
        public string DisplayMessage { get; set; }
        public int LinkType { get; set; }
        public string Link { get; set; }
    }
}
