/*
 * Pairs an answer string with a question Index; SaveClaimRequest.ItemQuestionAnswers holds a list
 * of these.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class BenefitItemQuestionAnswerRequest
    {
        public BenefitItemQuestionAnswerRequest()
        {
        }
        
        public int Index { get; set; }
        public string Answer { get; set; }
    }
}
