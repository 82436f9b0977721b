/*
 * Summary of one claim: a numeric ClaimId plus reference, status and condition descriptions as
 * strings.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerClaimDto
    {
        public Int32 ClaimId { get; set; }

        public String ClaimReference { get; set; }

        public String StatusDescription { get; set; }

        public String ConditionDescription { get; set; }
    }
}
