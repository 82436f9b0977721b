/*
 * Contact detail update: inherited contact fields plus the customer id they belong to.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ContactDetailsUpdateRequest : BaseCustomerContactDetails
    {
        public int CustomerId { get; set; }
    }
}
