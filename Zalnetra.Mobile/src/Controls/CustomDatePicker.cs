using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// Date picker whose dialog uses the light style when IsMainStyle is set, the dark one
    /// otherwise.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty IsMainStyleProperty = BindableProperty.Create(nameof(IsMainStyle), typeof(bool), typeof(CustomDatePicker), false);

        public bool IsMainStyle
        {
            get { return (bool)GetValue(IsMainStyleProperty); }
            set { SetValue(IsMainStyleProperty, value); }
        }
    }
}
