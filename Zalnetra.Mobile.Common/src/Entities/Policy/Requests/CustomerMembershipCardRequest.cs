/*
 * Request keyed by the contract id of the membership card.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class CustomerMembershipCardRequest
    {
        public Int32 ContractId { get; set; }
    }
}
