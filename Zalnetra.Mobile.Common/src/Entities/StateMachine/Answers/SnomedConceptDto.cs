/*
 * A SNOMED concept identified only by its 64-bit concept id.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class SnomedConceptDto
    {
        public long ConceptId { get; set; }
    }
}
