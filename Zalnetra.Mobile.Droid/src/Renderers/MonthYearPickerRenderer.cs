/*
 * Android side of MonthYearPickerView. It shows the element in an EditText that has no key
 * listener, and opens the picker when the element raises OnOpened with true. When a date is
 * picked, it is written to the element and to the text field. Both picking and closing end by
 * clearing focus on the element and on the native view. Dispose unhooks the element and dialog
 * events, then hides and disposes the dialog.
 */
using System;
using Android.Content;
using Zalnetra.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.App.DatePickerDialog;

[assembly: ExportRenderer(typeof(MonthYearPickerView), typeof(Zalnetra.Mobile.Droid.Renderers.MonthYearPickerRenderer))]

namespace Zalnetra.Mobile.Droid.Renderers
{
    public partial class MonthYearPickerRenderer : ViewRenderer<MonthYearPickerView, Android.Widget.EditText>
    {
        readonly Context _context;
        MonthYearPickerDialog _monthYearPickerDialog;

        public MonthYearPickerRenderer(Context context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// A false argument is ignored; only true opens the picker.
        /// </summary>
        void Element_OnOpened(object sender, bool e)
        {
            if (e)
            {
                ShowDatePicker();
            }
        }

        void OnClosed(object sender, DateTime e)
        {
            ClearPickerFocus();
        }

        void OnDateTimeChanged(object sender, DateTime e)
        {
            if (Element != null)
            {
                Element.Date = e;
            }
            if (Control != null)
            {
                // ToShortDateString follows the current culture's short date pattern.
                Control.Text = e.ToShortDateString();
            }
            ClearPickerFocus();
        }

        void ClearPickerFocus()
        {
            ((IElementController)Element)?.SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
            Control?.ClearFocus();
        }

        /// <summary>
        /// Drops the day and the time and keeps the year and month. For example, the 17th of a
        /// month at noon becomes the 1st of that month at midnight. A null input stays null.
        /// </summary>
        DateTime? FormatDateToMonthYear(DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                return new DateTime(dateTime.Value.Year, dateTime.Value.Month, 1);
            }
            return null;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MonthYearPickerView> e)
        {
            base.OnElementChanged(e);
            SetNativeControl(new Android.Widget.EditText(_context));
            if (Control == null || e.NewElement == null)
            {
                return;
            }
            // With no key listener, the keyboard cannot type into the field, so the date can only
            // come from the picker.
            Control.KeyListener = null;
            Element.OnOpened += Element_OnOpened;
        }

        protected override void Dispose(bool disposing)
        {
            // Teardown runs only when a native control exists.
            if (Control != null)
            {
                Element.OnOpened -= Element_OnOpened;

                if (_monthYearPickerDialog != null)
                {
                    _monthYearPickerDialog.OnDateTimeChanged -= OnDateTimeChanged;
                    _monthYearPickerDialog.OnClosed -= OnClosed;
                    _monthYearPickerDialog.Hide();
                    _monthYearPickerDialog.Dispose();
                    _monthYearPickerDialog = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
