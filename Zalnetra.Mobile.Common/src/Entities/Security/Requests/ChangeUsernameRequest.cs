/*
 * Request payload whose only field is the username to change to.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class ChangeUsernameRequest
    {
        public string Username { get; set; }
    }
}
