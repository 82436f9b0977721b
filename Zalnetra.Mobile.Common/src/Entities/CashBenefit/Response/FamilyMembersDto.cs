/*
 * One family member: a Name plus the ContractId inherited from BaseContractDto.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class FamilyMembersDto : Base.BaseContractDto
    {
        public FamilyMembersDto()
        {
        }

        public string Name { get; set; }
    }
}
