/*
 * Practice address with a notification flag, a name and a practice type id that may be null.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class GpPracticeDto : BaseAddressNotification
    {
        public int? PracticeTypeId { get; set; }

        public String Name { get; set; }
    }
}
