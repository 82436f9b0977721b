/*
 * Pairs a customer id with the message text to send.
 */
namespace Zalnetra.Mobile.Common.Entities.Credentials
{
    public class SendEmailContext
    {
        public int CustomerId { get; set; }

        public string Message { get; set; }
    }
}
