/*
 * Address with a notification flag, adding whether the address is foreign.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerAddressDto : BaseAddressNotification
    {
        public bool IsForeignAddress { get; set; }
    }


}
