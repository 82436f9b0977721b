/*
 * Registration step payload that adds the integer id of the chosen send option to the
 * BaseRegistrationRequest fields.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    using Zalnetra.Mobile.Common.Entities.Security.Requests.Base;

    public class RegistrationSendCodeRequest : BaseRegistrationRequest
    {
        public int sendOptionId { get; set; }
    }
}
