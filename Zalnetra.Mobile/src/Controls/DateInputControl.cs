/*
 * Wraps a CustomDatePicker between a title label and a red error label. Date, MinimumDate and
 * MaximumDate reach the picker through property-changed callbacks. The picker's DateSelected
 * writes back into Date, which runs ShowDate and sets the same date on the picker again. While
 * Date is MinValue, the picker keeps whatever date it already has.
 */
using System;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// A titled date field with its error text. Date stays DateTime.MinValue (no date) until the
    /// user picks one; a picked date flows back through the two-way Date.
    /// </summary>
    public class DateInputControl : ContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(DateInputControl));
        /// <summary>
        /// The default, default(DateTime), equals DateTime.MinValue. Since the callback runs only
        /// on a real change, a new control never calls ShowDate until Date is set to some other
        /// value.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DateInputControl), default(DateTime), BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateInputControl)bindable).ShowDate());
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(DateInputControl));
        public static readonly BindableProperty IsEnabledPickerProperty = BindableProperty.Create(nameof(IsEnabledPicker), typeof(bool), typeof(DateInputControl), true);
        /// <summary>
        /// The 2100-12-31 and 1900-01-01 defaults live only on this control. The callbacks run only
        /// when these properties change, so the picker keeps its own limits until one of them is
        /// set.
        /// </summary>
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DateInputControl), new DateTime(2100, 12, 31),
            propertyChanged: (bindable, oldValue, newValue) => ((DateInputControl)bindable)._picker.MaximumDate = (DateTime)newValue);
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DateInputControl), new DateTime(1900, 1, 1),
            propertyChanged: (bindable, oldValue, newValue) => ((DateInputControl)bindable)._picker.MinimumDate = (DateTime)newValue);

        /// <summary>
        /// Assigned in the constructor, before any callback can use it, because a SetValue on an
        /// instance can only happen after that instance is built.
        /// </summary>
        private readonly CustomDatePicker _picker;

        public DateInputControl()
        {
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            _picker = new CustomDatePicker();
            // IsEnabledPicker defaults to true, so the picker is usable until it is set false.
            _picker.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledPicker), source: this));
            // DateSelected fires only when the picked date differs from the picker's current date.
            // For example, if the picker shows today and Date is still MinValue, picking today
            // raises nothing and Date stays "no date".
            _picker.DateSelected += (sender, e) => Date = e.NewDate;
            var error = new Label { TextColor = Color.Red };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            Content = new StackLayout { Children = { title, _picker, error } };
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public bool IsEnabledPicker
        {
            get { return (bool)GetValue(IsEnabledPickerProperty); }
            set { SetValue(IsEnabledPickerProperty, value); }
        }

        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set { SetValue(MaximumDateProperty, value); }
        }

        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }

        /// <summary>
        /// "No date" (MinValue) leaves the picker where it is.
        /// </summary>
        private void ShowDate()
        {
            // Setting Date back to MinValue therefore leaves the picker showing the last date it
            // held.
            if (Date != DateTime.MinValue)
            {
                _picker.Date = Date;
            }
        }
    }
}
