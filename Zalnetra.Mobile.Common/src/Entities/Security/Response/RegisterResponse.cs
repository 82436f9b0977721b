/*
 * Response payload giving the customer id and user name from a registration.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Response
{
    public class RegisterResponse
    {
        public int CustomerId { get; set; }

        public string UserName { get; set; }
    }
}
