/*
 * Response for claimant information: an important-information string, a list of messages and a
 * list of FamilyMembersDto, each carrying a ContractId.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class ClaimantInfoDto
    {
        public ClaimantInfoDto()
        {
        }

        public string ImportantInformation { get; set; }
        public IList<string> Messages { get; set; }
        public IList<FamilyMembersDto> FamilyMembers { get; set; }
    }
}
