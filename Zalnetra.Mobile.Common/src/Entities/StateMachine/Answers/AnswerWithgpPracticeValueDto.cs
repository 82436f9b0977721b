/*
 * Answer whose Value is a GpPracticeValueDto, hiding the untyped base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithGpPracticeValueDto : AnswerBase
    {
        public GpPracticeValueDto Value { get; set; }
    }
}
