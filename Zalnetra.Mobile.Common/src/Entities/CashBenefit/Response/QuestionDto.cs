/*
 * A question with its integer Index, Detail text and an array of item ids.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class QuestionDto
    {
        public QuestionDto()
        {
        }
        
        public int Index { get; set; }
        public string Detail { get; set; }
        public int[] ItemIds { get; set; }
    }
}
