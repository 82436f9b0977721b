/*
 * Request payload holding the current password and the new one to replace it.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class ChangePasswordRequest
    {
        public string OldPassword { get; set; }

        public string Password { get; set; }
    }
}
