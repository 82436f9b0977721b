/*
 * Supplies the Android date dialog for CustomDatePicker, picking one of two dialog themes from the
 * control's IsMainStyle flag and writing the chosen date back to the control.
 */
using Android.App;
using Android.Content;
using Zalnetra.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomDatePicker), typeof(Zalnetra.Mobile.Droid.Renderers.CustomDatePickerRenderer))]

namespace Zalnetra.Mobile.Droid.Renderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        private readonly Context _context;

        public CustomDatePickerRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override DatePickerDialog CreateDatePickerDialog(int year,
                                                                   int month,
                                                                   int day)
        {
            var view = (CustomDatePicker)Element;

            // IsMainStyle true uses FormsDatePickerStyle; false uses the dark variant.
            int style = view.IsMainStyle ? Resource.Style.FormsDatePickerStyle : Resource.Style.FormsDatePickerDarkStyle;

            return new DatePickerDialog(Context, style,
                (o, e) => {
                    // After the date is written, IsFocused is set back to false through the
                    // renderer key, so the control does not stay focused once a date is chosen.
                    view.Date = e.Date;

                    ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                },
                year, month, day);
        }
    }
}
