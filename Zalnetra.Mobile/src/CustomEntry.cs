/*
 * Entry control whose border and text colors follow its focus, content and enabled state, with an
 * optional mask mode that clears existing text when the field gains focus. OnPropertyChanged
 * reacts to IsFocused, Text and IsEnabled changes by picking PressedColor or InactiveColor and
 * copying that choice into TextColor. The mask flag lives in a private field written by
 * EnableMask's change callback and by SetValueForEnableMask; when HideTestForMask is set, it
 * overrides the field for GetValueForMaskEnable.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty SetInactiveColorIfDisabledProperty = BindableProperty.Create(nameof(SetInactiveColorIfDisabled),
            typeof(bool), typeof(CustomEntry), true, BindingMode.OneWay);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor),
            typeof(Color), typeof(CustomEntry), ResourcesHelper.PinkSwanColor, BindingMode.OneWay);

        public static readonly BindableProperty IsVisibleBottomLineProperty = BindableProperty.Create(nameof(IsVisibleBottomLine),
            typeof(bool), typeof(CustomEntry), true, BindingMode.OneWay);

        public static readonly BindableProperty EnableMaskProperty = BindableProperty.Create(nameof(EnableMask),
            typeof(bool), typeof(CustomEntry), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var entry = bindable as CustomEntry;
                if(entry != null && newValue is bool)
                {
                    var theValue = (bool)newValue;
                    entry._enableMask = theValue;
                }
            });

        public static readonly BindableProperty HideTestForMaskProperty = BindableProperty.Create(nameof(HideTestForMask),
            typeof(bool?), typeof(CustomEntry), null, BindingMode.OneWay);

        public static readonly BindableProperty InactiveColorProperty = BindableProperty.Create(nameof(InactiveColor),
            typeof(Color), typeof(CustomEntry), ResourcesHelper.PinkSwanColor, BindingMode.OneWay);

        public static readonly BindableProperty PressedColorProperty = BindableProperty.Create(nameof(PressedColor),
            typeof(Color), typeof(CustomEntry), ResourcesHelper.PinkSwanColor, BindingMode.OneWay);

        private bool _enableMask;

        /// <summary>
        /// Writes the field without touching the bindable property, so EnableMask can afterwards
        /// read differently from the active flag.
        /// </summary>
        public void SetValueForEnableMask(bool value)
        {
            _enableMask = value;
        }

        /// <summary>
        /// A non-null HideTestForMask wins: _enableMask true with HideTestForMask false returns
        /// false.
        /// </summary>
        public bool GetValueForMaskEnable()
        {
            if(HideTestForMask.HasValue)
                return HideTestForMask.Value;

            return _enableMask;
        }

        public bool SetInactiveColorIfDisabled
        {
            get => (bool) GetValue(SetInactiveColorIfDisabledProperty);
            set => SetValue(SetInactiveColorIfDisabledProperty, value);
        }

        public Color BorderColor
        {
            get => (Color) GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public bool IsVisibleBottomLine
        {
            get => (bool)GetValue(IsVisibleBottomLineProperty);
            set => SetValue(IsVisibleBottomLineProperty, value);
        }

        public bool EnableMask
        {
            get => (bool)GetValue(EnableMaskProperty);
            set => SetValue(EnableMaskProperty, value);
        }

        public bool? HideTestForMask
        {
            get => (bool?)GetValue(HideTestForMaskProperty);
            set => SetValue(HideTestForMaskProperty, value);
        }

        public Color InactiveColor
        {
            get => (Color) GetValue(InactiveColorProperty);
            set => SetValue(InactiveColorProperty, value);
        }

        public Color PressedColor
        {
            get => (Color) GetValue(PressedColorProperty);
            set => SetValue(PressedColorProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if(propertyName == nameof(IsFocused))
            {
                // Gaining focus with masking on wipes the text. The Text change this raises leaves
                // colors alone because the entry is already focused.
                if(_enableMask)
                {
                    if (IsFocused && !string.IsNullOrEmpty(Text))
                    {
                        Text = string.Empty;
                    }
                }

                BorderColor = IsFocused || !string.IsNullOrEmpty(Text) ? PressedColor : InactiveColor;
                TextColor = BorderColor;
            }
            else if(propertyName == nameof(Text) || propertyName == nameof(IsEnabled))
            {
                // While focused, Text and IsEnabled changes keep the color chosen on focus.
                if(!IsFocused)
                {
                    // && binds tighter than ||, so the entry goes inactive when empty, or when
                    // disabled with SetInactiveColorIfDisabled on. For example, unfocused,
                    // disabled, with text "abc": flag true gives InactiveColor, flag false gives
                    // PressedColor.
                    BorderColor = string.IsNullOrEmpty(Text) || SetInactiveColorIfDisabled && !IsEnabled ? InactiveColor : PressedColor;
                    TextColor = BorderColor;
                }
            }

            // The BorderColor and TextColor sets above re-enter this override and reach this base
            // call too.
            base.OnPropertyChanged(propertyName);
        }
    }
}
