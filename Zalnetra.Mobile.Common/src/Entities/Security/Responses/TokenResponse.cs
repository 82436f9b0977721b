/*
 * Base response carrying an integer status, a message and a token; LoginResponse and
 * RegistrationEnterCodeDto extend it with one more string each.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    using Zalnetra.Mobile.Common.Entities.StateMachine;
    using Zalnetra.Mobile.Common.Enums;

    public class TokenResponse
    {
        public int Status { get; set; }

        public string Message { get; set; }

        public string Token { get; set; }

    }
}
