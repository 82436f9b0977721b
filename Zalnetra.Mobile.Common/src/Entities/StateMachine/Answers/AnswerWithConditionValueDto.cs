/*
 * Answer whose Value is a ConditionValueDto, hiding the untyped base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithConditionValueDto : AnswerBase
    {
        public ConditionValueDto Value { get; set; }
    }
}
