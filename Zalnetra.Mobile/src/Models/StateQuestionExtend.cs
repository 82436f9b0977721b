using System.Collections;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.StateMachine;
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using Zalnetra.Mobile.Common.Enums;

namespace Zalnetra.Mobile.Models
{
    /// <summary>
    /// A claim flow question as shown on the page: its number, state, whether it can still be
    /// answered and the answers offered (the question's own, or the last search's results). The
    /// answer is kept on the question itself, which is what is sent back.
    /// </summary>
    public class StateQuestionExtend : MvxNotifyPropertyChanged
    {
        private IList _answersSource;
        private bool _isEnabled;
        private int _index;

        public StateQuestionExtend(StateQuestion question)
        {
            Question = question;
            _answersSource = question?.AvailableAnswers;
        }

        public StateQuestion Question { get; }

        public StateMachineStates State { get; set; }

        public AnswerBase Answer
        {
            get => Question.Answer;
            set
            {
                Question.Answer = value;
                RaisePropertyChanged(nameof(Answer));
            }
        }

        public DateValueDto DateDetails => (Answer as AnswerWithDateValueDto)?.Value;

        public IList AnswersSource
        {
            get => _answersSource;
            set => SetProperty(ref _answersSource, value);
        }

        public int Index
        {
            get => _index;
            set => SetProperty(ref _index, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }
    }
}
