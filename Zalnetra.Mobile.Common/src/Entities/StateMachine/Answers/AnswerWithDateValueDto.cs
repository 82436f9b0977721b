/*
 * Answer whose Value is a DateValueDto, hiding the untyped base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithDateValueDto : AnswerBase
    {
        public DateValueDto Value { get; set; }
    }
}
