/*
 * Step progress as two integers, the current step index and the total number of steps.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class StepsDto
    {
        public int CurrentStepIndex { get; set; }
        public int TotalNumberOfSteps { get; set; }

        public StepsDto()
        {
        }
    }
}
