/*
 * An available cash benefit, identified by an integer Id and carrying a Description string.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitAvailableDto
    {
        public CashBenefitAvailableDto()
        {

        }

        public int Id { get; set; }

        public string Description { get; set; }
    }
}
