/*
 * Answer whose Value is a ListValueDto, hiding the untyped base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithListValueDto : AnswerBase
    {
        public ListValueDto Value { get; set; }
    }
}
