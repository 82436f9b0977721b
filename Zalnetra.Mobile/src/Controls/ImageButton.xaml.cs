/*
 * Wires a XAML-defined image and button to this control's bindable properties, using this instance
 * as the binding source. Text and Command go to the button, while Source and
 * ImageHorizontalOptions go to the image. A property-changed handler on the button swaps the image
 * between Source and PressedSource as the button's pressed state changes.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    public partial class ImageButton : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ImageButton));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton));
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(ImageButton));
        public static readonly BindableProperty PressedSourceProperty = BindableProperty.Create(nameof(PressedSource), typeof(string), typeof(ImageButton));
        /// <summary>
        /// Defaults to LayoutOptions.Start, so the image sits at the start edge unless a caller
        /// overrides it.
        /// </summary>
        public static readonly BindableProperty ImageHorizontalOptionsProperty = BindableProperty.Create(nameof(ImageHorizontalOptions), typeof(LayoutOptions), typeof(ImageButton), LayoutOptions.Start);

        public ImageButton()
        {
            InitializeComponent();

            // HorizontalOptionsProperty here is the one inherited through ContentView, so this
            // binding positions ImageCtrl itself.
            ImageCtrl.SetBinding(HorizontalOptionsProperty, new Binding(nameof(ImageHorizontalOptions), BindingMode.Default, null, null, null, this));
            ImageCtrl.SetBinding(Image.SourceProperty, new Binding(nameof(Source), BindingMode.Default, null, null, null, this));

            ButtonCtrl.PropertyChanged += (sender, e) =>
            {
                // The swap runs only when PressedSource is non-empty; otherwise the image stays on
                // Source. With Source "icon.png" and PressedSource "icon_pressed.png", pressing
                // shows icon_pressed.png and releasing brings back icon.png. PressedSource is read
                // on each event, so later changes to it take effect.
                if (!string.IsNullOrEmpty(PressedSource) && e.PropertyName == "IsPressed")
                {
                    // The chosen string becomes an ImageSource through ImageSource's implicit
                    // conversion from string.
                    ImageCtrl.Source = (sender as Button).IsPressed ? PressedSource : Source;
                }
            };

            ButtonCtrl.SetBinding(Button.TextProperty, new Binding(nameof(Text), BindingMode.Default, null, null, null, this));
            ButtonCtrl.SetBinding(Button.CommandProperty, new Binding(nameof(Command), BindingMode.Default, null, null, null, this));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public string PressedSource
        {
            get { return (string)GetValue(PressedSourceProperty); }
            set { SetValue(PressedSourceProperty, value); }
        }

        public LayoutOptions ImageHorizontalOptions
        {
            get { return (LayoutOptions)GetValue(ImageHorizontalOptionsProperty); }
            set { SetValue(ImageHorizontalOptionsProperty, value); }
        }
    }
}
