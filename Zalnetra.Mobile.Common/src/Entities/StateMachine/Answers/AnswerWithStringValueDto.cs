/*
 * Answer that redeclares Value as a public object field, hiding the AnswerBase property.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithStringValueDto : AnswerBase
    {
        public object Value;
    }
}
