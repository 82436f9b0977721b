/*
 * Section shown when a claim is processed: a header message, a list of advice strings and an
 * information string.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation
{
    public class ClaimProcessedInformationDto
    {
        public ClaimProcessedInformationDto()
        {
        }

        public string HeaderMessage { get; set; }
        public IList<string> Advices { get; set; }
        public string Information { get; set; }
    }
}
