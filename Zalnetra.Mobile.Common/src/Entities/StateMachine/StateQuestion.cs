/*
 * A question shown at a state. It holds the current answer and the answers to choose from, typed
 * parameters, the question text, hint, summary and search hint, and its QuestionTypes kind.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine
{
    using System.Collections.Generic;
    using Zalnetra.Mobile.Common.Enums;

    public class StateQuestion
    {
        public AnswerBase Answer { get; set; }

        public AnswerBase[] AvailableAnswers { get; set; }

        public List<StateParameter> Parameters { get; set; }

        public string QuestionHint { get; set; }

        public string QuestionText { get; set; }

        public string SearchHint { get; set; }

        public QuestionTypes QuestionType { get; set; }

        public string QuestionSummary { get; set; }

        /// <summary>
        /// Captions and ShouldDisplay flags pair up for the next, back, finish, sign-out and
        /// submit-another-claim buttons; the go-to-secure-account button has a display flag but no
        /// caption.
        /// </summary>
        public string NextButtonText { get; set; }

        public string BackButtonText { get; set; }

        public string FinishButtonText { get; set; }

        public string SignOutButtonText { get; set; }

        public string SubmitAnotherClaimButtonText { get; set; }

        public bool ShouldDisplayNextButton { get; set; }

        public bool ShouldDisplayBackButton { get; set; }

        public bool ShouldDisplayFinishButton { get; set; }

        public bool ShouldDisplaySignOutButton { get; set; }

        public bool ShouldDisplaySubmitAnotherClaimButton { get; set; }

        public bool ShouldDisplayGoToMySecureAccountButton { get; set; }
    }
}
