/*
 * Extends the Xamarin.Forms Picker with two bindable color properties, InactiveColor and
 * PressedColor, so they can be set from XAML, styles or bindings; each CLR property only reads and
 * writes its BindableProperty.
 */
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public class CustomPicker : Picker
    {
        /// <summary>
        /// Defaults to PinkSwanColor when no value is set.
        /// </summary>
        public static readonly BindableProperty InactiveColorProperty = BindableProperty.Create(
                                                                                        nameof(InactiveColor),
                                                                                        typeof(Color),
                                                                                        typeof(CustomPicker),
                                                                                        ResourcesHelper.PinkSwanColor);

        /// <summary>
        /// The default is resolved once, when the static field is initialized, by looking up
        /// MainBlueOrGrayColor in Application.Current.Resources with BlueColor as the fallback;
        /// later resource changes do not alter it.
        /// </summary>
        public static readonly BindableProperty PressedColorProperty = BindableProperty.Create(
                                                                                        nameof(PressedColor),
                                                                                        typeof(Color),
                                                                                        typeof(CustomPicker),
                                                                                        ResourcesHelper.GetColorOrDefault("MainBlueOrGrayColor", ResourcesHelper.BlueColor, Application.Current.Resources));

        public Color InactiveColor
        {
            get { return (Color)GetValue(InactiveColorProperty); }
            set { SetValue(InactiveColorProperty, value); }
        }

        public Color PressedColor
        {
            get { return (Color)GetValue(PressedColorProperty); }
            set { SetValue(PressedColorProperty, value); }
        }
    }
}
