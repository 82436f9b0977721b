/*
 * Request keyed by a single integer ClaimId.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ClaimInvoicesRequest
    {
        public Int32 ClaimId { get; set; }
    }
}
