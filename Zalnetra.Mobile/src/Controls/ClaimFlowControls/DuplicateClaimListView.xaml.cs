/*
 * Shows a list of claim answers and a button for making a new claim. When ClaimList is assigned,
 * its callback turns each answer's JSON value into a ClaimValueDto and hands the resulting list to
 * ClaimListCtrl as a bindable layout source. The constructor makes this control the BindingContext
 * of MainContainer and binds the new-claim button's command and enabled state directly.
 */
using Zalnetra.Mobile.Common.Entities.StateMachine;
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    public partial class DuplicateClaimListView : ContentView
    {
        /// <summary>
        /// Rebuilds the displayed items each time a new list is assigned. Assigning null leaves the
        /// previous items in place.
        /// </summary>
        public static readonly BindableProperty ClaimListProperty =
            BindableProperty.Create(nameof(ClaimList), typeof(IList), typeof(DuplicateClaimListView), null,
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DuplicateClaimListView control)
                    {
                        if (newValue is IList answerList)
                        {
                            var value = new List<AnswerBase>();

                            foreach (var item in answerList)
                            {
                                // Answers that are not AnswerBase, or whose Value is not a
                                // Json.NET JContainer, are left out of the displayed list.
                                if (item is AnswerBase answer)
                                {
                                    if (answer.Value is Newtonsoft.Json.Linq.JContainer jContainer)
                                    {
                                        // Deserializes the JSON and writes the ClaimValueDto back
                                        // onto the answer itself, so the answer objects in the
                                        // caller's list are changed in place, not copied.
                                        var claim = jContainer.ToObject(typeof(ClaimValueDto)) as ClaimValueDto;
                                        answer.Value = claim;
                                        value.Add(answer);
                                    }
                                }
                            }

                            // The layout receives a new filtered list. Later additions or removals
                            // on the bound list are not shown until ClaimList is assigned a new
                            // list.
                            BindableLayout.SetItemsSource(control.ClaimListCtrl, value);
                        }
                    }
                });

        public static readonly BindableProperty AnswerProperty =
            BindableProperty.Create(nameof(Answer), typeof(object), typeof(DuplicateClaimListView), null,
                BindingMode.TwoWay);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DuplicateClaimListView), null,
                BindingMode.TwoWay);

        public static readonly BindableProperty UpdateCommandProperty =
            BindableProperty.Create(nameof(UpdateCommand), typeof(ICommand), typeof(DuplicateClaimListView), null,
                BindingMode.TwoWay);

        public static readonly BindableProperty MakeNewClaimCommandProperty =
            BindableProperty.Create(nameof(MakeNewClaimCommand), typeof(ICommand), typeof(DuplicateClaimListView), null,
                BindingMode.TwoWay);

        public DuplicateClaimListView()
        {
            InitializeComponent();

            // Bindings inside MainContainer that name no source resolve against this control's
            // properties instead of the inherited context.
            MainContainer.BindingContext = this;
            MakeNewClaimBtn.SetBinding(Button.CommandProperty, new Binding(nameof(MakeNewClaimCommand), source: this));
            MakeNewClaimBtn.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
        }

        public IList ClaimList
        {
            get => GetValue(ClaimListProperty) as IList;
            set => SetValue(ClaimListProperty, value);
        }

        public object Answer
        {
            get => GetValue(AnswerProperty);
            set => SetValue(AnswerProperty, value);
        }

        public string DisplayMemberPath
        {
            get => GetValue(DisplayMemberPathProperty) as string;
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public ICommand UpdateCommand
        {
            get => (ICommand)GetValue(UpdateCommandProperty);
            set => SetValue(UpdateCommandProperty, value);
        }

        public ICommand MakeNewClaimCommand
        {
            get => (ICommand)GetValue(MakeNewClaimCommandProperty);
            set => SetValue(MakeNewClaimCommandProperty, value);
        }
    }
}
