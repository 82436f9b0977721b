/*
 * Build runs whenever QuestionType changes and replaces all of Content with a new stack. The stack
 * holds three labels bound to the number, text and description, followed by one input chosen by
 * type. The date and date-intervals views report through PropertyChanged, which Build copies into
 * the two-way SelectedItem. The duplicate-claim view and the answer repeater get the commands and
 * DataSource through bindings, so later changes to those still reach them. MinimumDate,
 * MaximumDate and the search button's wiring are fixed at build time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Zalnetra.Mobile.Common.Entities.StateMachine;
using Zalnetra.Mobile.Common.Enums;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    /// <summary>
    /// One question of the claim flow: its number, text and summary, then the input its
    /// QuestionType needs. A date question answers through SelectedItem; a search question runs
    /// SearchCommand with the text typed; any listed answer (DataSource) runs UpdateCommand when
    /// tapped; a date-intervals question answers through SelectedItem once its episodes are done;
    /// a duplicate claim list runs UpdateCommand with the claim tapped and offers
    /// MakeNewClaimCommand. The body is built when
    /// QuestionType is set, so the other properties are set first.
    /// </summary>
    public class QuestionBlock : ContentView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(QuestionBlock));
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(QuestionBlock));
        public static readonly BindableProperty UpdateCommandProperty = BindableProperty.Create(nameof(UpdateCommand), typeof(ICommand), typeof(QuestionBlock));
        public static readonly BindableProperty MakeNewClaimCommandProperty = BindableProperty.Create(nameof(MakeNewClaimCommand), typeof(ICommand), typeof(QuestionBlock));
        public static readonly BindableProperty QuestionNumberProperty = BindableProperty.Create(nameof(QuestionNumber), typeof(int), typeof(QuestionBlock));
        public static readonly BindableProperty QuestionTextProperty = BindableProperty.Create(nameof(QuestionText), typeof(string), typeof(QuestionBlock));
        public static readonly BindableProperty QuestionDescriptionProperty = BindableProperty.Create(nameof(QuestionDescription), typeof(string), typeof(QuestionBlock));
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IList), typeof(QuestionBlock));
        public static readonly BindableProperty SearchHintProperty = BindableProperty.Create(nameof(SearchHint), typeof(string), typeof(QuestionBlock));
        /// <summary>
        /// Two-way, so an answer written here by the date views flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(QuestionBlock), null, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so the block stays enabled until a binding says otherwise.
        /// </summary>
        public static readonly BindableProperty IsEnabledBlockProperty = BindableProperty.Create(nameof(IsEnabledBlock), typeof(bool), typeof(QuestionBlock), true);
        public static readonly BindableProperty ParametersProperty = BindableProperty.Create(nameof(Parameters), typeof(List<StateParameter>), typeof(QuestionBlock));
        /// <summary>
        /// Bindable properties call propertyChanged only when the value really changes. Setting
        /// None on a new block therefore never runs Build, and Content stays empty. The first type
        /// other than None builds the body.
        /// </summary>
        public static readonly BindableProperty QuestionTypeProperty = BindableProperty.Create(nameof(QuestionType), typeof(QuestionTypes), typeof(QuestionBlock), QuestionTypes.None,
            propertyChanged: (bindable, oldValue, newValue) => ((QuestionBlock)bindable).Build());

        /// <summary>
        /// Types listed here get a search entry and button above the answer list. Any type not
        /// handled by an earlier branch falls to the plain answer list. That includes None when a
        /// built block is switched back to it.
        /// </summary>
        private static readonly QuestionTypes[] SearchTypes =
        {
            QuestionTypes.ConditionSearch, QuestionTypes.GpPracticeSearch, QuestionTypes.HospitalSearch,
            QuestionTypes.ProviderSearch, QuestionTypes.SpecialistTherapistSearch, QuestionTypes.LinkedProviderSearch
        };

        public QuestionBlock()
        {
            // Binding the whole block means its labels are disabled along with the inputs. The
            // inner views also bind IsEnabledBlock themselves.
            SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledBlock), source: this));
        }

        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public ICommand UpdateCommand { get => (ICommand)GetValue(UpdateCommandProperty); set => SetValue(UpdateCommandProperty, value); }
        public ICommand MakeNewClaimCommand { get => (ICommand)GetValue(MakeNewClaimCommandProperty); set => SetValue(MakeNewClaimCommandProperty, value); }
        public int QuestionNumber { get => (int)GetValue(QuestionNumberProperty); set => SetValue(QuestionNumberProperty, value); }
        public string QuestionText { get => (string)GetValue(QuestionTextProperty); set => SetValue(QuestionTextProperty, value); }
        public string QuestionDescription { get => (string)GetValue(QuestionDescriptionProperty); set => SetValue(QuestionDescriptionProperty, value); }
        public IList DataSource { get => (IList)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string SearchHint { get => (string)GetValue(SearchHintProperty); set => SetValue(SearchHintProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsEnabledBlock { get => (bool)GetValue(IsEnabledBlockProperty); set => SetValue(IsEnabledBlockProperty, value); }
        public List<StateParameter> Parameters { get => (List<StateParameter>)GetValue(ParametersProperty); set => SetValue(ParametersProperty, value); }
        public QuestionTypes QuestionType { get => (QuestionTypes)GetValue(QuestionTypeProperty); set => SetValue(QuestionTypeProperty, value); }

        /// <summary>
        /// Plain properties read only inside Build. They must be set before QuestionType, or the
        /// date views never receive them.
        /// </summary>
        public DateTime? MinimumDate { get; set; }

        public DateTime? MaximumDate { get; set; }

        private void Build()
        {
            // New labels are made on every build, and the old body goes away when Content is
            // replaced at the end.
            var number = new Label();
            number.SetBinding(Label.TextProperty, new Binding(nameof(QuestionNumber), source: this));
            var text = new Label();
            text.SetBinding(Label.TextProperty, new Binding(nameof(QuestionText), source: this));
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding(nameof(QuestionDescription), source: this));
            var body = new StackLayout { Children = { number, text, description } };

            if (QuestionType == QuestionTypes.Date)
            {
                // The bounds are copied once, at build time. Changing MinimumDate or MaximumDate
                // afterwards does not reach this view.
                var date = new DateDetailsView { MinimumDate = MinimumDate, MaximumDate = MaximumDate };
                // Only changes to Answer are forwarded. Writing SelectedItem then pushes the
                // answer out through its two-way binding.
                date.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == DateDetailsView.AnswerProperty.PropertyName)
                    {
                        SelectedItem = date.Answer;
                    }
                };
                date.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledBlock), source: this));
                body.Children.Add(date);
            }
            else if (QuestionType == QuestionTypes.DateIntervals)
            {
                // Only the upper bound is handed to the intervals view.
                var intervals = new DateIntervalsView { MaximumDate = MaximumDate };
                intervals.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == DateIntervalsView.AnswerProperty.PropertyName)
                    {
                        SelectedItem = intervals.Answer;
                    }
                };
                intervals.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledBlock), source: this));
                body.Children.Add(intervals);
            }
            else if (QuestionType == QuestionTypes.DuplicateClaimList)
            {
                var claims = new DuplicateClaimListView();
                claims.SetBinding(DuplicateClaimListView.UpdateCommandProperty, new Binding(nameof(UpdateCommand), source: this));
                claims.SetBinding(DuplicateClaimListView.MakeNewClaimCommandProperty, new Binding(nameof(MakeNewClaimCommand), source: this));
                // One-way, so the claim list flows into the view and never back into DataSource.
                claims.SetBinding(DuplicateClaimListView.ClaimListProperty, new Binding(nameof(DataSource), BindingMode.OneWay, source: this));
                claims.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledBlock), source: this));
                body.Children.Add(claims);
            }
            else
            {
                // IndexOf returns -1 for a type outside SearchTypes, and only a match adds the
                // search controls.
                if (Array.IndexOf(SearchTypes, QuestionType) >= 0)
                {
                    var search = new Entry();
                    search.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(SearchHint), source: this));
                    var searchButton = new Button { Text = "Search" };
                    // The entry's text is read at the moment of the tap. If SearchCommand is
                    // unset, the tap does nothing.
                    searchButton.Clicked += (sender, e) => SearchCommand?.Execute(search.Text);
                    body.Children.Add(search);
                    body.Children.Add(searchButton);
                }
                var answers = new RepeaterView
                {
                    ItemTemplate = new DataTemplate(() =>
                    {
                        // The template lambda reads DisplayMemberPath each time it makes a label,
                        // so each label uses the path that is current at that moment.
                        var answer = new Label();
                        answer.SetBinding(Label.TextProperty, DisplayMemberPath);
                        return answer;
                    })
                };
                // Bound rather than copied, so a new DataSource reaches the repeater without a
                // rebuild.
                answers.SetBinding(RepeaterView.ItemsSourceProperty, new Binding(nameof(DataSource), source: this));
                answers.SetBinding(RepeaterView.ItemClickCommandProperty, new Binding(nameof(UpdateCommand), source: this));
                body.Children.Add(answers);
            }
            // Replacing Content drops the previous body together with its handlers. A block
            // switched from one type to another keeps none of the old input.
            Content = body;
        }
    }
}
