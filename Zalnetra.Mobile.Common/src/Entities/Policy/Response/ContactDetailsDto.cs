/*
 * Customer contact details with a virtual HasNotification flag declared directly here.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ContactDetailsDto : BaseCustomerContactDetails
    {
        public virtual Boolean HasNotification { get; set; }
    }
}
