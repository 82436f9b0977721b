using System;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// Field for a month and year; focusing it raises OnOpened(true), which opens the platform
    /// picker, and the picker writes the chosen Date back.
    /// </summary>
    public class MonthYearPickerView : View
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(MonthYearPickerView), default(DateTime), BindingMode.TwoWay);

        public event EventHandler<bool> OnOpened;

        public MonthYearPickerView()
        {
            Focused += (sender, e) => OnOpened?.Invoke(this, true);
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }
    }
}
