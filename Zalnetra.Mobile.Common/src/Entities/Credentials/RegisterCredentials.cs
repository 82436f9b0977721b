/*
 * Registration input that links a customer id to a user name and password.
 */
namespace Zalnetra.Mobile.Common.Entities.Credentials
{
    public class RegisterCredentials
    {
        public int CustomerId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
