/*
 * Passes a claim reference, a question text and its answers to an outcome page.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class MedicalClaimOutcomeParameter
    {
        public string ReferencerClaim { get; set; }

        public string QuestionText { get; set; }

        public string[] Answers { get; set; }
    }
}
