/*
 * Request payload carrying only the new password, with no old-password field.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class ChangeTempPasswordRequest
    {
        public string Password { get; set; }
    }
}
