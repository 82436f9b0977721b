using System;
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.Models;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    public partial class DateDetailsView : ContentView
    {
        /// <summary>
        /// Replacing Answer in PopulateAnswer raises a change that flows back to the bound source
        /// through the two-way mode.
        /// </summary>
        public static readonly BindableProperty AnswerProperty = BindableProperty.Create(
            nameof(Answer),
            typeof (AnswerWithDateValueDto),
            typeof (DateDetailsView),
            default (AnswerWithDateValueDto),
            BindingMode.TwoWay);

        public static readonly BindableProperty DateProperty = BindableProperty.Create(
            nameof(Date),
            typeof (DateTime), 
            typeof (DateDetailsView), 
            default (DateTime),
            BindingMode.TwoWay, 
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as DateDetailsView;

                if (control != null)
                {
                    if (newValue != null)
                    {
                        var newDate = (DateTime)newValue;
                        // If user picks a date clear the "I don't know" choice
                        if (newDate != DateTime.MinValue)
                        {
                            control.DontKnowDecision = null;
                        }
                    }
                    control.PopulateAnswer();
                }
            });

        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(
            nameof(MaximumDate),
            typeof(DateTime?),
            typeof(DateDetailsView),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as DateDetailsView;

                // A null limit leaves the picker's current limit unchanged instead of removing it.
                if (control != null && newValue != null)
                {
                    var newDate = (DateTime)newValue;
                    control.DateCtrl.MaximumDate = newDate;
                }
            });

        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(
            nameof(MinimumDate),
            typeof(DateTime?),
            typeof(DateDetailsView),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue,newValue) =>
            {
                var control = bindable as DateDetailsView;

                if (control != null && newValue != null)
                {
                    var newDate = (DateTime)newValue;
                    control.DateCtrl.MinimumDate = newDate;
                }
            });

        public static readonly BindableProperty DontKnowDecisionProperty = BindableProperty.Create(
            nameof(DontKnowDecision),
            typeof(BooleanItemModel),
            typeof(DateDetailsView),
            default(BooleanItemModel),
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as DateDetailsView;

                if (control != null)
                {
                    if (newValue != null)
                    {
                        control.Date = DateTime.MinValue;
                    }
                    control.PopulateAnswer();
                }
            });

        public DateDetailsView()
        {
            InitializeComponent();

            DateCtrl.SetBinding(DateInputControl.DateProperty,
                new Binding(nameof(Date), BindingMode.Default, source: this));

            DateCtrl.SetBinding(DateInputControl.IsEnabledPickerProperty,
                new Binding(nameof(IsEnabled), BindingMode.Default, source: this));

            DontKnowCtrl.DisplayMemberPath = nameof(BooleanItemModel.DisplayText);
            // The group has a single item, so selecting it is the only way DontKnowDecision
            // becomes non-null.
            DontKnowCtrl.ItemsSource = new List<BooleanItemModel>
                                            {
                                                new BooleanItemModel {DisplayText = "I don't know", Value = true}
                                            };

            DontKnowCtrl.SetBinding(ButtonGroup.SelectedValueProperty,
                new Binding(nameof(DontKnowDecision),
                    BindingMode.Default,
                    source: this));

            DontKnowCtrl.SetBinding(ButtonGroup.IsEnabledViewProperty,
                new Binding(nameof(IsEnabled),
                    BindingMode.Default,
                    source: this));
        }

        #region Properties

        public AnswerWithDateValueDto Answer
        {
            get => (AnswerWithDateValueDto)GetValue(AnswerProperty);
            set => SetValue(AnswerProperty, value);
        }


        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime? MaximumDate
        {
            get => (DateTime?)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public DateTime? MinimumDate
        {
            get => (DateTime?) GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public BooleanItemModel DontKnowDecision
        {
            get => (BooleanItemModel)GetValue(DontKnowDecisionProperty);
            set => SetValue(DontKnowDecisionProperty, value);
        }

        #endregion Properties        

        #region methods

        private void PopulateAnswer()
        {
            // With neither a date nor an unknown choice, no Answer is created; an existing one is
            // cleared.
            if (DontKnowDecision != null || Date != DateTime.MinValue || Answer != null)
            {
                // The Answer and its Value are created on demand.
                if (Answer == null)
                {
                    Answer = new AnswerWithDateValueDto();
                }

                if (Answer.Value == null)
                {
                    Answer.Value = new DateValueDto();
                }
                    
                // DateTime.MinValue means "no date", so it is stored as a null Date rather than
                // year 1.
                if (Date == DateTime.MinValue)
                {
                    Answer.Value.Date = null;
                }
                else
                {
                    Answer.Value.Date = Date;
                }
                    
                // IsUnknown is true only when a decision is set and its Value is true. Clearing
                // the decision therefore clears the flag.
                Answer.Value.IsUnknown = (DontKnowDecision != null) && DontKnowDecision.Value;
            }
        }

        #endregion methods
    }
}
