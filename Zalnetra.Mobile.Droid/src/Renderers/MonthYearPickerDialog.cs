using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Zalnetra.Mobile.Droid.Renderers
{
    /// <summary>
    /// Dialog with a month wheel and a year wheel. OK reports the first day of the chosen month
    /// through OnDateTimeChanged; Cancel reports the shown date through OnClosed.
    /// </summary>
    public class MonthYearPickerDialog : AlertDialog
    {
        private readonly NumberPicker _monthPicker;
        private readonly NumberPicker _yearPicker;

        public event EventHandler<DateTime> OnDateTimeChanged;

        public event EventHandler<DateTime> OnClosed;

        public MonthYearPickerDialog(Context context) : base(context)
        {
            _monthPicker = new NumberPicker(context)
            {
                MinValue = 1,
                MaxValue = 12,
                DisplayedValues = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames.Take(12).ToArray()
            };
            _yearPicker = new NumberPicker(context)
            {
                MinValue = DateTime.MinValue.Year,
                MaxValue = DateTime.MaxValue.Year
            };

            var layout = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            layout.AddView(_monthPicker);
            layout.AddView(_yearPicker);
            SetView(layout);

            SetButton(DialogButtonType.Positive, "OK", (s, e) => OnDateTimeChanged?.Invoke(this, Date));
            SetButton(DialogButtonType.Negative, "Cancel", (s, e) => OnClosed?.Invoke(this, Date));
        }

        /// <summary>
        /// The first day of the month the wheels show.
        /// </summary>
        public DateTime Date
        {
            get { return new DateTime(_yearPicker.Value, _monthPicker.Value, 1); }
            set
            {
                _yearPicker.Value = value.Year;
                _monthPicker.Value = value.Month;
            }
        }
    }
}
