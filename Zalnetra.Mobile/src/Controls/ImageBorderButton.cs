/*
 * Builds a single-cell Grid in code that holds a tinted icon and a full-width Button, then passes
 * this control's four bindable properties on to those children. Each child binding names this
 * instance as its source, so values come from the wrapper's own properties whatever the
 * BindingContext is. The icon's tint is read from the application resources once, during
 * construction, so Application.Current must already exist when the control is created.
 */
using Zalnetra.Mobile.Common;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    public class ImageBorderButton : ContentView
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ImageBorderButton));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ImageBorderButton));
        /// <summary>
        /// Declared again here, hiding the inherited Style, so a style assigned through this
        /// property reaches the inner button rather than the wrapper.
        /// </summary>
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(ImageBorderButton));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageBorderButton));

        private readonly Button _button;
        private readonly TintedImage _image;

        public ImageBorderButton()
        {
            _button = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The last argument sets the binding source to this control; the three nulls are the
            // converter, converter parameter and string format.
            _button.SetBinding(VisualElement.StyleProperty, new Binding(nameof(Style), BindingMode.Default, null, null, null, this));
            _button.SetBinding(Button.TextProperty, new Binding(nameof(Text), BindingMode.Default, null, null, null, this));
            _button.SetBinding(Button.CommandProperty, new Binding(nameof(Command), BindingMode.Default, null, null, null, this));

            _image = new TintedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TintColor = ResourcesHelper.GetColorOrDefault("MainBlueOrGrayColor", ResourcesHelper.BlueColor, Application.Current.Resources),
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(20, 0, 0, 0),
            };
            _image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), BindingMode.Default, null, null, null, this));

            // With no rows or columns defined, both children share one cell; the button, added
            // second, is layered over the icon, which keeps a 20-unit left inset.
            var grid = new Grid();
            grid.Children.Add(_image);
            grid.Children.Add(_button);
            Content = grid;
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Style Style
        {
            get { return (Style)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
