/*
 * Address update with a customer id, an effective date and a foreign-address flag.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class CustomerAddressUpdateRequest : BaseAddress
    {
        public Int32 CustomerId { get; set; }

        /// <summary>
        /// Declared with new, so this ContractId hides any inherited member of that name.
        /// </summary>
        public new Int32 ContractId { get; set; }

        public DateTime EffectiveDate { get; set; }

        public bool IsForeignAddress { get; set; }
    }
}
