/*
 * Wraps a CustomEntry and a red Label in a vertical stack, so a page can bind one value and its
 * error message to a single control. The entry's text is bound two-way to this control's Text, so
 * typing updates whatever the page bound to Text, and the label mirrors ErrorText. KeyboardType is
 * not stored here; it is passed straight through to the entry.
 */
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// A text field with its error text; the typed text flows back through the two-way Text.
    /// </summary>
    public class InputControl : ContentView
    {
        /// <summary>
        /// Two-way by default, so a page binding that names no mode still receives what the user
        /// types.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(object), typeof(InputControl), null, BindingMode.TwoWay);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(InputControl));

        private readonly CustomEntry _entry;

        public InputControl()
        {
            _entry = new CustomEntry();
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            var error = new Label { TextColor = Color.Red };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            Content = new StackLayout { Children = { _entry, error } };
        }

        public object Text
        {
            get { return GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        /// <summary>
        /// This is not a bindable property: it reads and writes the entry's Keyboard directly, so
        /// it can be set but not bound.
        /// </summary>
        public Keyboard KeyboardType
        {
            get { return _entry.Keyboard; }
            set { _entry.Keyboard = value; }
        }
    }
}
