/*
 * Customer, contract and policy ids from BaseCustomerDto plus a display name.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerDto : BaseCustomerDto
    {
        public string Name { get; set; }
    }
}
