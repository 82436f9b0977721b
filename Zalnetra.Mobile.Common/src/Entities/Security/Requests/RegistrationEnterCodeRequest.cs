/*
 * Registration step payload that adds the entered code string to the BaseRegistrationRequest
 * fields.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    using Zalnetra.Mobile.Common.Entities.Security.Requests.Base;

    public class RegistrationEnterCodeRequest : BaseRegistrationRequest
    {
        public string Code { get; set; }
    }
}
