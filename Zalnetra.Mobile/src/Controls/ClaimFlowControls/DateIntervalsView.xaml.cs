/*
 * Lets the user enter a list of date intervals, one row control per interval, and publishes them
 * as a bindable Answer. Each row has a matching model in Items at the same position. The user
 * builds the list with the add button and the remove command, and any change clears Answer. Answer
 * is only rebuilt from the models when the done button's validation passes, so bound consumers see
 * an answer only after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using Zalnetra.Mobile.Models;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    public partial class DateIntervalsView : ContentView
    {
        /// <summary>
        /// Two-way, so the answer built or cleared here flows back to the binding source.
        /// </summary>
        public static readonly BindableProperty AnswerProperty = BindableProperty.Create(
            nameof(Answer),
            typeof(AnswerWithDateIntervalsValueDto),
            typeof(DateIntervalsView),
            null,
            BindingMode.TwoWay
        );

        /// <summary>
        /// Found and stored on the first add click; it stays null until then, so the first row,
        /// added in the constructor, never scrolls.
        /// </summary>
        private ScrollView _scrollView;
        private ICommand _removeCommand;

        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(
            nameof(MaximumDate),
            typeof(DateTime?),
            typeof(DateIntervalView),
            null,
            BindingMode.TwoWay
        );

        /// <summary>
        /// The constructor adds one row, so the list never starts empty.
        /// </summary>
        public DateIntervalsView()
        {
            InitializeComponent();
            // Both buttons follow the IsEnabled property of the binding context, not this view's
            // own IsEnabled.
            AddEpisodeBtn.SetBinding(IsEnabledProperty, new Binding("IsEnabled"));
            DoneBtn.SetBinding(IsEnabledProperty, new Binding("IsEnabled"));
            Items = new List<DateIntervalModel>();
            AddNewEpisode();
        }

        private void AddEpisodeBtn_Clicked(object sender, EventArgs e)
        {
            // Answer is cleared before the check, so a later done click builds a new answer object
            // instead of reusing the old one.
            Answer = null;
            if (FullValidation(true))
            {
                if (_scrollView == null)
                {
                    _scrollView = GetScrollViewIfExists(this);
                }

                AddNewEpisode();
            }
        }

        private void DoneBtn_Clicked(object sender, EventArgs e)
        {
            if (FullValidation(true))
            {
                PopulateAnswer();
            }
        }

        /// <summary>
        /// Returns the element itself if it is a ScrollView, otherwise the first ScrollView up the
        /// parent chain, or null if there is none.
        /// </summary>
        private static ScrollView GetScrollViewIfExists(Element view)
        {
            if (view == null)
            {
                return null;
            }

            if (view is ScrollView scrollView)
            {
                return scrollView;
            }

            return GetScrollViewIfExists(view.Parent);
        }

        private void AddNewEpisode()
        {
            var itemModel = new DateIntervalModel();
            // The new row's position is its TabIndex. For example, with two rows present the third
            // row gets TabIndex 2 and can be removed; only the row with TabIndex 0 cannot.
            var index = DateIntervalsCollection.Children.Count;
            var control = new DateIntervalView
            {
                DateFormat = "MM  |  yyyy",
                TabIndex = index,
                CanRemove = index > 0
            };
            control.ValueChanged += Control_ValueChanged;

            // The control and its model are added together inside this callback, so Items and the
            // child controls stay in the same order.
            Device.BeginInvokeOnMainThread(async () =>
            {
                control.SetBinding(DateIntervalView.StartDateProperty, new Binding("StartDate", source: itemModel));
                control.SetBinding(DateIntervalView.UnknownStartDateDecisionProperty, new Binding("UnknownStartDate", source: itemModel));
                control.SetBinding(DateIntervalView.EndDateProperty, new Binding("EndDate", source: itemModel));
                control.SetBinding(DateIntervalView.UnknownEndDateDecisionProperty, new Binding("UnknownEndDate", source: itemModel));
                control.SetBinding(DateIntervalView.IsValidProperty, new Binding("IsValid", source: itemModel));
                control.SetBinding(DateIntervalView.RemoveCommandProperty, new Binding("RemoveCommand", source: this));
                control.SetBinding(DateIntervalView.MaximumDateProperty, new Binding("MaximumDate", source: this));

                DateIntervalsCollection.Children.Add(control);
                Items.Add(itemModel);

                if (_scrollView != null)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // On iOS the scroll waits 50 ms before running.
                        await Task.Delay(50);
                    }
                    await _scrollView.ScrollToAsync(control, ScrollToPosition.Start, true);
                }
            });
        }

        private void Control_ValueChanged(object sender, string e)
        {
            Answer = null;
        }

        public ICommand RemoveCommand
        {
            get { return _removeCommand ?? (_removeCommand = new Command<int>(ExecuteRemoveCommand)); }
        }

        /// <summary>
        /// The parameter is matched against the rows' TabIndex, and the matched row's current
        /// position picks the model to remove. If no row matches, the parameter itself is used as
        /// the position.
        /// </summary>
        private void ExecuteRemoveCommand(int parameter)
        {
            Answer = null;
            var item = DateIntervalsCollection.Children.FirstOrDefault(x => x.TabIndex == parameter);
            var index = item != null ? DateIntervalsCollection.Children.IndexOf(item) : parameter;
            if (item != null)
            {
                DateIntervalsCollection.Children.Remove(item);
            }

            // The range check makes an out-of-range position remove no model.
            if (index >= 0 && index < Items.Count)
            {
                var itemModel = Items[index];
                Items.Remove(itemModel);
            }
        }

        public List<DateIntervalModel> Items { get; private set; }

        public AnswerWithDateIntervalsValueDto Answer
        {
            get => (AnswerWithDateIntervalsValueDto)GetValue(AnswerProperty);
            set => SetValue(AnswerProperty, value);
        }

        public DateTime? MaximumDate
        {
            get => (DateTime?)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        /// <summary>
        /// Returns true only when no item model reports itself invalid, so an empty list passes.
        /// </summary>
        private bool FullValidation(bool displayAlert = false)
        {
            DateIntervalsCollection.Children.ToList().ForEach(x =>
            {
                if (x is DateIntervalView control && control.IsValid)
                {
                    control.ValidateMandatory();
                }
            });

            return !Items.Any(x => !x.IsValid);
        }

        private void PopulateAnswer()
        {
            if (Items != null && Items.Any())
            {
                if (Answer == null)
                {
                    Answer = new AnswerWithDateIntervalsValueDto();
                    Answer.Value = new List<DateIntervalValueDto>();
                }
                else
                {
                    // The existing list is emptied and refilled, so holders of the same answer
                    // object see the new intervals.
                    Answer.Value.Clear();
                }

                // Each model is converted to the value DTO with an explicit cast, in row order.
                Items.ToList().ForEach(x => Answer.Value.Add((DateIntervalValueDto)x));
            }
            else
            {
                Answer = null;
            }
        }
    }
}
