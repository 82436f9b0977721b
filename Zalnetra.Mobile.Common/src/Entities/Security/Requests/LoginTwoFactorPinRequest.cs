/*
 * Request payload naming the chosen PIN option by its integer id.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class LoginTwoFactorPinRequest
    {
        public int PinOptionId { get; set; }
    }
}
