/*
 * Answer whose Value is a SportActivityValueDto, hiding the base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithSportActivityValueDto : AnswerBase
    {
        public SportActivityValueDto Value { get; set; }
    }
}
