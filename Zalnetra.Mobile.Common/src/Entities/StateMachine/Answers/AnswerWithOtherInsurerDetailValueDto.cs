/*
 * Answer whose Value is an OtherInsurerDetailValueDto, hiding the base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithOtherInsurerDetailValueDto : AnswerBase
    {
        public OtherInsurerDetailValueDto Value { get; set; }
    }
}
