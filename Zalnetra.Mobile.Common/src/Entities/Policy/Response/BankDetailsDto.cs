/*
 * Bank details with a virtual HasNotification flag declared directly here.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class BankDetailsDto : BaseBankDetails
    {
        public virtual Boolean HasNotification { get; set; }
    }
}
