/*
 * Pairs a cash benefit question and its answer with a visibility flag computed from the shared
 * benefit rows. The flag is set in the constructor and changes only when CheckVisibleQuestion
 * runs, so it must be called again after rows or their picked items change.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;

namespace Zalnetra.Mobile.Models
{
    /// <summary>
    /// A cash benefit item question with the member's answer; it is shown only while a row has
    /// one of the question's items picked.
    /// </summary>
    public class CashBenefitQuestionExtend : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Kept by reference, so rows added later count at the next recheck.
        /// </summary>
        private readonly ObservableCollection<CashBenefitItemDetailsModel> _items;
        private string _answer;
        private bool _isVisible;

        public CashBenefitQuestionExtend(QuestionDto question, ObservableCollection<CashBenefitItemDetailsModel> items)
        {
            Question = question;
            _items = items;
            CheckVisibleQuestion();
        }

        public QuestionDto Question { get; }

        public string Answer
        {
            get => _answer;
            set => SetProperty(ref _answer, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public void CheckVisibleQuestion()
        {
            // With ItemIds {3, 7}, a row with item 7 picked shows the question. Rows with nothing
            // picked are skipped, and null ItemIds or rows hide it.
            IsVisible = Question.ItemIds != null && _items != null &&
                        _items.Any(x => x.SelectedAvailableItem != null && Question.ItemIds.Contains(x.SelectedAvailableItem.Id));
        }
    }
}
