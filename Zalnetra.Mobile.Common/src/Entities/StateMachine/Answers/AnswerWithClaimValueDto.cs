/*
 * Answer whose Value is a ClaimValueDto; it hides AnswerBase.Value rather than overriding it.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class AnswerWithClaimValueDto : AnswerBase
    {
        public ClaimValueDto Value { get; set; }
    }
}
