using System;

namespace Zalnetra.Mobile.Droid.Renderers
{
    public partial class MonthYearPickerRenderer
    {
        /// <summary>
        /// Opens the month and year dialog at the element's month, or at this month when the
        /// element has no date. One dialog is made per renderer and reused.
        /// </summary>
        void ShowDatePicker()
        {
            if (_monthYearPickerDialog == null)
            {
                _monthYearPickerDialog = new MonthYearPickerDialog(_context);
                _monthYearPickerDialog.OnDateTimeChanged += OnDateTimeChanged;
                _monthYearPickerDialog.OnClosed += OnClosed;
            }

            var date = Element.Date == DateTime.MinValue ? DateTime.Today : Element.Date;
            _monthYearPickerDialog.Date = FormatDateToMonthYear(date).Value;
            _monthYearPickerDialog.Show();
        }
    }
}
