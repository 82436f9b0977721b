/*
 * GP practice answer holding the chosen PracticeDto, a not-found flag and a search-complete flag.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class GpPracticeValueDto
    {
        public bool PracticeNotFound { get; set; }

        public PracticeDto GpPractice { get; set; }

        public bool IsPracticeSearchComplete { get; set; }
    }
}
