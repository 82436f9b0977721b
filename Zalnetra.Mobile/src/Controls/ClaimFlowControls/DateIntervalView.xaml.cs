/*
 * Lets the user pick a start and an end month-year, or mark either end as unknown, and reports
 * whether the pair is valid. The constructor binds two month-year pickers and two single-option
 * button groups to this view's bindable properties. Each change callback on StartDate, EndDate and
 * the two unknown decisions keeps a date and its unknown decision mutually exclusive, reruns
 * ValidateDate and raises ValueChanged. Both validators report through SetErrorText, which writes
 * the error label and IsValid together. The property callbacks run only ValidateDate, not
 * ValidateMandatory.
 */
using Zalnetra.Mobile.Models;
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    public partial class DateIntervalView : ContentView
    {
        /// <summary>
        /// SetErrorText sets this to true exactly when the last validation produced no error text.
        /// Being two-way, a binding on it pushes each result back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(DateIntervalView), false,
                BindingMode.TwoWay);

        /// <summary>
        /// DateTime.MinValue, which is also default(DateTime), stands for "no start date". Picking
        /// a real date clears UnknownStartDateDecision. Resetting to MinValue leaves the decision
        /// alone, which stops the two callbacks from undoing each other.
        /// </summary>
        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(DateIntervalView), default(DateTime),
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control)
                    {
                        if (newValue != null && newValue is DateTime newDate)
                        {
                            if (newDate != DateTime.MinValue)
                            {
                                // Clearing the decision fires its own callback, but with a null
                                // value that callback does not touch StartDate, so the cycle ends
                                // here.
                                control.UnknownStartDateDecision = null;
                            }
                        }

                        control.ValidateDate();
                        // The sender is null. The argument is the name of the property that
                        // changed, which is how handlers tell the four sources apart.
                        control.ValueChanged?.Invoke(null, StartDateProperty.PropertyName);
                    }
                });

        /// <summary>
        /// Mirrors StartDateProperty for the end of the interval: a real date clears
        /// UnknownEndDateDecision, and MinValue means no end date.
        /// </summary>
        public static readonly BindableProperty EndDateProperty =
            BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(DateIntervalView), default(DateTime),
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control)
                    {
                        if (newValue != null && newValue is DateTime newDate)
                        {
                            if (newDate != DateTime.MinValue)
                            {
                                control.UnknownEndDateDecision = null;
                            }
                        }

                        control.ValidateDate();
                        control.ValueChanged?.Invoke(null, EndDateProperty.PropertyName);
                    }
                });

        public static readonly BindableProperty DateFormatProperty =
            BindableProperty.Create(nameof(DateFormat), typeof(string), typeof(DateIntervalView), null,
                BindingMode.TwoWay);

        /// <summary>
        /// Any non-null selection forces StartDate back to MinValue. Deselecting (null) leaves
        /// StartDate as it is.
        /// </summary>
        public static readonly BindableProperty UnknownStartDateDecisionProperty =
            BindableProperty.Create(nameof(UnknownStartDateDecision), typeof(BooleanItemModel), typeof(DateIntervalView), null,
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control)
                    {
                        if (newValue != null)
                        {
                            // When StartDate was not already MinValue, this nested change first
                            // runs the StartDate callback, which validates and raises ValueChanged
                            // for StartDate. This callback then does the same for the decision, so
                            // one selection can raise ValueChanged twice. Because MinValue does
                            // not clear the decision, the selection survives.
                            control.StartDate = DateTime.MinValue;
                        }

                        control.ValidateDate();
                        control.ValueChanged?.Invoke(null, UnknownStartDateDecisionProperty.PropertyName);
                    }
                });

        /// <summary>
        /// Mirrors UnknownStartDateDecisionProperty for the end date.
        /// </summary>
        public static readonly BindableProperty UnknownEndDateDecisionProperty =
            BindableProperty.Create(nameof(UnknownEndDateDecision), typeof(BooleanItemModel), typeof(DateIntervalView), null,
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control)
                    {
                        if (newValue != null)
                        {
                            control.EndDate = DateTime.MinValue;
                        }

                        control.ValidateDate();
                        control.ValueChanged?.Invoke(null, UnknownEndDateDecisionProperty.PropertyName);
                    }
                });

        public static readonly BindableProperty RemoveCommandProperty =
            BindableProperty.Create(nameof(RemoveCommand), typeof(ICommand), typeof(DateIntervalView), null,
                BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true, so the remove button is visible unless a binding turns it off.
        /// </summary>
        public static readonly BindableProperty CanRemoveProperty =
            BindableProperty.Create(nameof(CanRemove), typeof(bool), typeof(DateIntervalView), true,
                BindingMode.TwoWay);

        /// <summary>
        /// Pushes the limit to both pickers. A null value is ignored, so the pickers keep whatever
        /// maximum they had, which is DateTime.UtcNow from the constructor until a limit arrives.
        /// </summary>
        public static readonly BindableProperty MaximumDateProperty =
            BindableProperty.Create(nameof(MaximumDate), typeof(DateTime?), typeof(DateIntervalView), null,
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control && newValue != null)
                    {
                        control.StartDateCtrl.MaximumDate = (DateTime)newValue;
                        control.EndDateCtrl.MaximumDate = (DateTime)newValue;
                    }
                });

        /// <summary>
        /// Same as MaximumDateProperty for the lower limit; a null value leaves both pickers'
        /// minimum untouched.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime?), typeof(DateIntervalView), null,
                BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is DateIntervalView control && newValue != null)
                    {
                        control.StartDateCtrl.MinimumDate = (DateTime)newValue;
                        control.EndDateCtrl.MinimumDate = (DateTime)newValue;
                    }
                });

        /// <summary>
        /// Raised after each change to StartDate, EndDate or either unknown decision, once
        /// validation has already updated IsValid.
        /// </summary>
        public event EventHandler<string> ValueChanged;

        public DateIntervalView()
        {
            InitializeComponent();

            // Both pickers start capped at the current UTC time until MaximumDate supplies a
            // limit.
            StartDateCtrl.MaximumDate = DateTime.UtcNow;
            // Every binding here names this view as its source explicitly, so it does not depend
            // on the BindingContext a parent gives this view.
            StartDateCtrl.SetBinding(MonthYearPickerControl.DateProperty, new Binding(nameof(StartDate), source: this));
            StartDateCtrl.SetBinding(MonthYearPickerControl.IsEnabledPickerProperty,
                new Binding(nameof(IsEnabled), source: this));
            StartDateCtrl.SetBinding(MonthYearPickerControl.DateFormatProperty, new Binding(nameof(DateFormat), source: this));

            EndDateCtrl.MaximumDate = DateTime.UtcNow;
            EndDateCtrl.SetBinding(MonthYearPickerControl.DateProperty,
                new Binding(nameof(EndDate), source: this));
            EndDateCtrl.SetBinding(MonthYearPickerControl.IsEnabledPickerProperty,
                new Binding(nameof(IsEnabled), source: this));
            EndDateCtrl.SetBinding(MonthYearPickerControl.DateFormatProperty, new Binding(nameof(DateFormat), source: this));

            // One item instance is shared by both button groups, and each group's list holds only
            // that item. The decision callbacks test the selection only against null, never
            // against the item's Value.
            var unknownItem = new BooleanItemModel
            {
                DisplayText = "I don't know",
                Value = true
            };

            UnknownStartDateCtrl.DisplayMemberPath = nameof(BooleanItemModel.DisplayText);
            UnknownStartDateCtrl.ItemsSource = new System.Collections.Generic.List<BooleanItemModel>
            {
                unknownItem
            };
            UnknownStartDateCtrl.SetBinding(ButtonGroup.SelectedValueProperty, new Binding(nameof(UnknownStartDateDecision), source: this));
            UnknownStartDateCtrl.SetBinding(ButtonGroup.IsEnabledViewProperty, new Binding(nameof(IsEnabled), source: this));

            UnknownEndDateCtrl.DisplayMemberPath = nameof(BooleanItemModel.DisplayText);
            UnknownEndDateCtrl.ItemsSource = new System.Collections.Generic.List<BooleanItemModel>
            {
                unknownItem
            };
            UnknownEndDateCtrl.SetBinding(ButtonGroup.SelectedValueProperty, new Binding(nameof(UnknownEndDateDecision), source: this));
            UnknownEndDateCtrl.SetBinding(ButtonGroup.IsEnabledViewProperty, new Binding(nameof(IsEnabled), source: this));

            RemoveBtn.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(CanRemove), source: this));
            RemoveBtn.SetBinding(Button.CommandProperty, new Binding(nameof(RemoveCommand), source: this));
            // The remove command receives this view's TabIndex as its parameter.
            RemoveBtn.SetBinding(Button.CommandParameterProperty, new Binding(nameof(TabIndex), source: this));
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }

        public string DateFormat
        {
            get => (string)GetValue(DateFormatProperty);
            set => SetValue(DateFormatProperty, value);
        }

        public BooleanItemModel UnknownStartDateDecision
        {
            get => (BooleanItemModel)GetValue(UnknownStartDateDecisionProperty);
            set => SetValue(UnknownStartDateDecisionProperty, value);
        }

        public BooleanItemModel UnknownEndDateDecision
        {
            get => (BooleanItemModel)GetValue(UnknownEndDateDecisionProperty);
            set => SetValue(UnknownEndDateDecisionProperty, value);
        }

        public ICommand RemoveCommand
        {
            get => (ICommand)GetValue(RemoveCommandProperty);
            set => SetValue(RemoveCommandProperty, value);
        }

        public bool CanRemove
        {
            get => (bool)GetValue(CanRemoveProperty);
            set => SetValue(CanRemoveProperty, value);
        }

        public DateTime? MaximumDate
        {
            get => (DateTime?)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public DateTime? MinimumDate
        {
            get => (DateTime?)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        /// <summary>
        /// The checks run in order and the first match wins. Both sides unknown is an error.
        /// Otherwise, if both dates are real and the start is later, the ordering error is set: for
        /// example, start March 2021 and end January 2021. An unknown side always has its date at
        /// MinValue, so it never reaches the ordering check.
        /// </summary>
        public void ValidateDate()
        {
            var errorText = string.Empty;

            if (UnknownStartDateDecision != null && UnknownEndDateDecision != null)
            {
                errorText = "Episode Start Date and End Date cannot both be unknown.";
            }
            else if (StartDate != DateTime.MinValue && EndDate != DateTime.MinValue
                                                    && StartDate > EndDate)
            {
                errorText = "End Date of episode cannot be before Start Date of episode.";
            }
            else if (UnknownStartDateDecision != null || UnknownEndDateDecision != null
                     || StartDate == DateTime.MinValue || EndDate == DateTime.MinValue)
            {
                // Every remaining case counts as valid here, including one or both dates absent. A
                // missing date is reported only by ValidateMandatory.
                errorText = string.Empty;
            }

            SetErrorText(errorText);
        }

        public void ValidateMandatory()
        {
            var errorText = string.Empty;

            if ((UnknownStartDateDecision == null && StartDate == DateTime.MinValue)
                || (UnknownEndDateDecision == null && EndDate == DateTime.MinValue))
            {
                errorText = "The fields are mandatory.";
            }

            SetErrorText(errorText);
        }

        /// <summary>
        /// The label and IsValid are written together, so IsValid is true exactly when the text is
        /// null, empty or whitespace.
        /// </summary>
        private void SetErrorText(string errorText)
        {
            ErrorTextLbl.Text = errorText;
            IsValid = string.IsNullOrWhiteSpace(errorText);
        }
    }
}
