/*
 * Abstract base giving derived types a virtual HasNotification flag.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public abstract class BaseNotificationDto
    {
        public virtual Boolean HasNotification { get; set; }
    }
}
