/*
 * Message for a customer and contract, with a subject line and an HTML body.
 */
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class SendEmailRequest
    {
        public int CustomerId { get; set; }

        public int ContractId { get; set; }

        public string Subject { get; set; }

        public string Html { get; set; }
    }
}
