/*
 * Pairs a MonthYearPickerView with a Label that shows the chosen month and year as text. Date is
 * the shared value: setting it, or changing DateFormat, runs ShowDate, which pushes the date into
 * the picker and reformats the label. When the picker reports a new Date, the value is clamped to
 * MinimumDate..MaximumDate and written back to Date. That runs ShowDate again, which resets the
 * picker if clamping changed the value. IsEnabledPicker is bound onto the picker's IsEnabled.
 */
using System;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// A month and year field that shows its Date in DateFormat; a date picked outside
    /// MinimumDate..MaximumDate is brought back within them. DateTime.MinValue means no date.
    /// </summary>
    public class MonthYearPickerControl : ContentView
    {
        /// <summary>
        /// Two-way by default, so a page's bound date follows what the picker reports.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(MonthYearPickerControl), default(DateTime), BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((MonthYearPickerControl)bindable).ShowDate());
        public static readonly BindableProperty IsEnabledPickerProperty = BindableProperty.Create(nameof(IsEnabledPicker), typeof(bool), typeof(MonthYearPickerControl), true);
        public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(nameof(DateFormat), typeof(string), typeof(MonthYearPickerControl), "MM/yyyy",
            propertyChanged: (bindable, oldValue, newValue) => ((MonthYearPickerControl)bindable).ShowDate());

        private readonly MonthYearPickerView _picker;
        private readonly Label _text;

        public MonthYearPickerControl()
        {
            _picker = new MonthYearPickerView();
            _picker.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledPicker), source: this));
            _picker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == MonthYearPickerView.DateProperty.PropertyName)
                {
                    // If the picker reports a date after MaximumDate, Date becomes MaximumDate and
                    // ShowDate sets the picker back to it. That second picker change clamps to the
                    // same value, and an unchanged bindable value raises no further change, so the
                    // exchange ends there.
                    Date = Clamp(_picker.Date);
                }
            };
            _text = new Label();
            Content = new StackLayout { Children = { _picker, _text } };
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public bool IsEnabledPicker
        {
            get { return (bool)GetValue(IsEnabledPickerProperty); }
            set { SetValue(IsEnabledPickerProperty, value); }
        }

        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// These are plain properties, not bindable ones, so changing them does not re-clamp the
        /// current Date; they only affect the next date the picker reports.
        /// </summary>
        public DateTime MaximumDate { get; set; } = DateTime.MaxValue;

        public DateTime MinimumDate { get; set; } = DateTime.MinValue;

        private DateTime Clamp(DateTime date)
        {
            // The no-date value passes through even when MinimumDate is later, so an empty field
            // stays empty rather than jumping to MinimumDate.
            if (date == DateTime.MinValue)
            {
                return date;
            }
            return date > MaximumDate ? MaximumDate : date < MinimumDate ? MinimumDate : date;
        }

        private void ShowDate()
        {
            _picker.Date = Date;
            // DateTime.MinValue shows as an empty label rather than as a formatted minimum date.
            _text.Text = Date == DateTime.MinValue ? string.Empty : Date.ToString(DateFormat);
        }
    }
}
