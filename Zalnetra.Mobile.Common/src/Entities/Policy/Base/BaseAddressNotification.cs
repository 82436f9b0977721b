/*
 * Abstract address type that adds a virtual HasNotification flag to BaseAddress.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public abstract class BaseAddressNotification : BaseAddress
    {
        public virtual Boolean HasNotification { get; set; }
    }
}
