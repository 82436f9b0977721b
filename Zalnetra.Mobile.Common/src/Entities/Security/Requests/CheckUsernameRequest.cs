/*
 * Request payload whose only field is the username to be checked.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class CheckUsernameRequest
    {
        public string Username { get; set; }
    }
}
