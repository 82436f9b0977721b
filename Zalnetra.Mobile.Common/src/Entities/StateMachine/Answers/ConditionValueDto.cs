/*
 * Condition answer made of a no-symptoms flag and the chosen SnomedConceptDto.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class ConditionValueDto
    {
        public bool NoSymptoms { get; set; }

        public SnomedConceptDto Condition { get; set; }
    }
}
