/*
 * Benefit entry with an integer Id, a Name and a TargetStep string; the empty constructor sets
 * nothing.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class BenefitDto
    {
        public BenefitDto()
        {

        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string TargetStep { get; set; }
    }
}
