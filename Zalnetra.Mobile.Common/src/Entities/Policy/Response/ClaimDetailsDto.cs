/*
 * Claim details as four strings with lowercase names, unlike the capitalised CustomerClaimDto
 * fields.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ClaimDetailsDto
    {
        public String claimReference { get; set; }
        
        public String statusDescription { get; set; }

        public String conditionDescription { get; set; }

        public String providerName { get; set; }
    }
}
