/*
 * Renders each question of a medical claim's condition flow as a QuestionBlock at the bottom of a
 * scrolling container, reacting to the page model's QuestionAdded event. The page attaches its
 * handler when it is bound or appears and detaches it when it disappears, with _eventsSubscribed
 * recording whether it is attached. For each new question, the handler works out date limits from
 * the Date and DateIntervals questions already answered. It then binds the block to the model and
 * the question, and inserts the block above the trailing QuestionPadding view before scrolling to
 * it.
 */
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Controls.ClaimFlowControls;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModels.Claims.Medical;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Pages.Claims.Medical
{
    [MvvmCross.Forms.Presenters.Attributes.MvxContentPagePresentationAttribute(NoHistory = true)]
    public partial class MedicalClaimConditionPage : Base.BaseContentPage<MedicalClaimConditionPageModel>
    {
        /// <summary>
        /// Set when Model_QuestionAdded is attached to QuestionAdded, so OnAppearing only attaches
        /// it again after OnDisappearing has detached it.
        /// </summary>
        private bool _eventsSubscribed;

        public MedicalClaimConditionPage()
        {
            InitializeComponent();
            _eventsSubscribed = false;
        }

        protected override void OnBindingContextChanged()
        {
            if (BindingContext != null)
            {
                ((MedicalClaimConditionPageModel)BindingContext.DataContext).QuestionAdded += Model_QuestionAdded;
                _eventsSubscribed = true;
                // A question added before the page was bound (services that answer at once) is shown now.
                var questions = ((MedicalClaimConditionPageModel)BindingContext.DataContext).Questions;
                if (questions?.Count > 0)
                {
                    // Passes the last index, so a page bound after questions already exist still
                    // shows the newest one at once.
                    Model_QuestionAdded(this, new QuestionAddedEventArgs(questions.Count - 1));
                }
            }
            base.OnBindingContextChanged();
        }

        protected override void OnAppearing()
        {
            if (BindingContext != null && !_eventsSubscribed)
            {
                ((MedicalClaimConditionPageModel)BindingContext.DataContext).QuestionAdded += Model_QuestionAdded;
                _eventsSubscribed = true;
            }
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((MedicalClaimConditionPageModel)BindingContext.DataContext).QuestionAdded -= Model_QuestionAdded;
            _eventsSubscribed = false;
            base.OnDisappearing();
        }

        private void Model_QuestionAdded(object sender, QuestionAddedEventArgs e)
        {
            // The answered questions are read here, on the raising thread, before the UI work is
            // queued, so the limits reflect the answers at the moment the event was raised.
            var model = (MedicalClaimConditionPageModel)BindingContext.DataContext;
            var index = e.QuestionIndex;
            // Only answered Date questions count; their order in Questions decides which date is
            // used as the first limit below.
            var questionsDateDetails = model.Questions.Where(x => x.Question.QuestionType == QuestionTypes.Date
                                                        && x.Question.Answer != null)
                                                        .Select(x => new { x.DateDetails }).ToList();

            // Only the first answered DateIntervals question is used; its Value holds the list
            // of episodes with start and end dates.
            var questionMultiEpisodes = model.Questions.Where(x => x.Question.QuestionType == QuestionTypes.DateIntervals
                                                     && x.Question.Answer != null)
                                    .Select(x => new { DateDetails = (x.Answer as AnswerWithDateIntervalsValueDto)?.Value }).FirstOrDefault();

            // The block always shows the last entry in Questions, whatever index the event
            // carries.
            var questionAdded = model.Questions[model.Questions.Count - 1];
            QuestionBlock blockAdded = new QuestionBlock();
            // Controls are created and added on the main thread because the event may be raised
            // from another thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Only Date and DateIntervals questions get limits, and only once at least one
                // Date question has an answer.
                if (questionAdded.Question.QuestionType == QuestionTypes.Date || questionAdded.Question.QuestionType == QuestionTypes.DateIntervals)
                {
                    if (questionsDateDetails.Count > 0)
                    {
                        // The first answered Date question (its order in Questions) is the main
                        // reference date; call it D below.
                        var dateDetail = questionsDateDetails.First().DateDetails;
                        if (questionAdded.Question.QuestionType == QuestionTypes.Date)
                        {
                            if (questionsDateDetails.Count == 1)
                            {
                                // With no episode list and D known, a question whose text contains
                                // "referred" cannot be earlier than D. Any other Date question
                                // must be at most D minus one day. If D is unknown, no limit is
                                // set.
                                if (questionMultiEpisodes == null)
                                {
                                    if (!dateDetail.IsUnknown)
                                    {
                                        if (questionAdded.Question.QuestionText.ToLower().Contains("referred"))
                                            blockAdded.MinimumDate = dateDetail.Date.Value;
                                        else
                                            blockAdded.MaximumDate = dateDetail.Date.Value.AddDays(-1);
                                    }
                                }
                                else
                                {
                                    // With an episode list, an unknown D makes the latest known
                                    // episode date the minimum; a known D becomes the minimum
                                    // itself.
                                    if (dateDetail.IsUnknown)
                                    {
                                        if (questionMultiEpisodes.DateDetails.Any(x => !x.IsEndDateUnknown || !x.IsStartDateUnknown))
                                        {
                                            var questionEpisode = questionMultiEpisodes.DateDetails.LastOrDefault(x => !x.IsEndDateUnknown || !x.IsStartDateUnknown);

                                            // Sorting ascending and taking the last item gives the
                                            // latest known start date, or null when no start is
                                            // known; the next line does the same for end dates.
                                            var lasStartDate = questionMultiEpisodes.DateDetails.Where(x => !x.IsStartDateUnknown).OrderBy(x => x.StartDate).Select(x => x.StartDate).LastOrDefault();
                                            var lasEndDate = questionMultiEpisodes.DateDetails.Where(x => !x.IsEndDateUnknown).OrderBy(x => x.EndDate).Select(x => x.EndDate).LastOrDefault();

                                            // For example, starts on days 1 and 5 and ends on days
                                            // 3 and 8 give a latest start of 5 and a latest end of
                                            // 8. The minimum is then day 8. When only one kind of
                                            // date is known, that date is used.
                                            if (lasStartDate.HasValue && lasEndDate.HasValue)
                                                if (lasStartDate.Value > lasEndDate.Value)
                                                    blockAdded.MinimumDate = lasStartDate;
                                                else
                                                    blockAdded.MinimumDate = lasEndDate;
                                            else if (!lasStartDate.HasValue && lasEndDate.HasValue)
                                                blockAdded.MinimumDate = lasEndDate;
                                            else if (!lasEndDate.HasValue && lasStartDate.HasValue)
                                                blockAdded.MinimumDate = lasStartDate;
                                        }
                                    }
                                    else
                                        blockAdded.MinimumDate = dateDetail.Date.Value;
                                }
                            }
                            else if (questionsDateDetails.Count == 2)
                            {
                                // With two answered Date questions, the second one's date replaces
                                // D only when D is unknown. If both are unknown, no limit is set;
                                // three or more answered Date questions set no limits at all.
                                if (dateDetail.IsUnknown)
                                    dateDetail = questionsDateDetails[1].DateDetails;

                                if (!dateDetail.IsUnknown)
                                    blockAdded.MinimumDate = dateDetail.Date.Value;
                            }
                        }
                        else if (questionAdded.Question.QuestionType == QuestionTypes.DateIntervals && questionsDateDetails.Count == 1 && !dateDetail.IsUnknown)
                            blockAdded.MaximumDate = dateDetail.Date.Value.AddDays(-1);
                    }
                }

                // Commands and the autocomplete display path come from the page model, so every
                // block shares them.
                blockAdded.SetBinding(QuestionBlock.SearchCommandProperty, new Binding("SearchCommand", source: model));
                blockAdded.SetBinding(QuestionBlock.DisplayMemberPathProperty, new Binding("AutocompleteDispayPath", source: model));
                blockAdded.SetBinding(QuestionBlock.UpdateCommandProperty, new Binding("UpdateCommand", source: model));
                blockAdded.SetBinding(QuestionBlock.MakeNewClaimCommandProperty, new Binding("MakeNewClaimCommand", source: model));
                // The block's own context is the question, while each binding below names its
                // source explicitly, either the question or its Question data.
                blockAdded.BindingContext = questionAdded;
                blockAdded.SetBinding(QuestionBlock.QuestionNumberProperty, new Binding("Index", source: questionAdded));
                blockAdded.SetBinding(QuestionBlock.QuestionTextProperty, new Binding("QuestionText", source: questionAdded.Question));
                blockAdded.SetBinding(QuestionBlock.QuestionDescriptionProperty, new Binding("QuestionSummary", source: questionAdded.Question));
                blockAdded.SetBinding(QuestionBlock.DataSourceProperty, new Binding("AnswersSource", source: questionAdded));
                blockAdded.SetBinding(QuestionBlock.SearchHintProperty, new Binding("SearchHint", source: questionAdded.Question));
                blockAdded.SetBinding(QuestionBlock.SelectedItemProperty, new Binding("Answer", source: questionAdded));
                blockAdded.SetBinding(QuestionBlock.IsEnabledBlockProperty, new Binding("IsEnabled", source: questionAdded));
                blockAdded.SetBinding(QuestionBlock.ParametersProperty, new Binding("Parameters", source: questionAdded.Question));
                blockAdded.SetBinding(QuestionBlock.QuestionTypeProperty, new Binding("QuestionType", source: questionAdded.Question));

                // Removes the last child, which must exist and is expected to be QuestionPadding.
                // The new block goes in and the padding is re-added, so the padding stays at the
                // bottom.
                QuestionsContainer.Children.RemoveAt(QuestionsContainer.Children.Count - 1);
                QuestionsContainer.Children.Add(blockAdded);
                QuestionsContainer.Children.Add(QuestionPadding);
                // On iOS only, the scroll waits 50 ms after the block is added; other platforms
                // scroll at once.
                if (Device.RuntimePlatform == Device.iOS)
                    await Task.Delay(50);
                // Brings the new block to the top of the visible area with animation.
                await QuestionsScrollView.ScrollToAsync(blockAdded, ScrollToPosition.Start, true);
            });
        }
    }
}
