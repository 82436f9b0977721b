/*
 * Customer, contract and policy ids plus the ClaimId to look up.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ClaimDetailsRequest : BaseCustomerDto
    {
        public Int32 ClaimId { get; set; }
    }
}
