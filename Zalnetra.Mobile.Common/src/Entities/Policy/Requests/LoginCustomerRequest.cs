/*
 * Adds nothing to BasePolicyDto; only a PolicyId is carried.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class LoginCustomerRequest : BasePolicyDto
    {
    }
}
