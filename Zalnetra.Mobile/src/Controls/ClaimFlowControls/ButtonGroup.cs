/*
 * Horizontal row of buttons, rebuilt from scratch each time ItemsSource is assigned. The row's
 * enabled state is bound to IsEnabledView, which defaults to true.
 */
using System.Collections;
using Xamarin.Forms;
using Zalnetra.Mobile.Common.Tools;

namespace Zalnetra.Mobile.Controls.ClaimFlowControls
{
    /// <summary>
    /// One button per item of ItemsSource, labelled by DisplayMemberPath; tapping a button makes
    /// its item the SelectedValue, which flows back through the two-way binding.
    /// </summary>
    public class ButtonGroup : ContentView
    {
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ButtonGroup), null, BindingMode.TwoWay);
        public static readonly BindableProperty IsEnabledViewProperty = BindableProperty.Create(nameof(IsEnabledView), typeof(bool), typeof(ButtonGroup), true);

        private readonly StackLayout _buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
        private IList _itemsSource;

        public ButtonGroup()
        {
            // The binding is set on the inner row, so IsEnabledView switches the buttons without
            // changing this view's own IsEnabled.
            _buttons.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabledView), source: this));
            Content = _buttons;
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public bool IsEnabledView
        {
            get { return (bool)GetValue(IsEnabledViewProperty); }
            set { SetValue(IsEnabledViewProperty, value); }
        }

        /// <summary>
        /// Read only while buttons are being built, so it has to be set before ItemsSource.
        /// Changing it later does not relabel existing buttons.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        public IList ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                _buttons.Children.Clear();
                // A null source leaves the row empty.
                foreach (var item in value ?? new object[0])
                {
                    var button = new Button { Text = MemberPathHelper.FormatType(item, DisplayMemberPath) };
                    // Each handler captures its own item. The two-way SelectedValue then pushes
                    // that item out to the bound source.
                    button.Clicked += (sender, e) => SelectedValue = item;
                    _buttons.Children.Add(button);
                }
            }
        }
    }
}
