/*
 * Rebuilds every child whenever ItemsSource or ItemTemplate is assigned, discarding the earlier
 * children and making a fresh view per item. Adding or removing items inside the same collection
 * does not rebuild the views, because only assigning one of those two properties calls Populate.
 * Each view gets its own tap recognizer, which captures its item and looks up ItemClickCommand at
 * tap time, so the command can be set or replaced after the views are built.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// Stacks one view per item of ItemsSource, made from ItemTemplate with the item as its
    /// BindingContext (an item with no template shows as text). A tap on an item runs
    /// ItemClickCommand with that item.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView),
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView),
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());
        public static readonly BindableProperty ItemClickCommandProperty = BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(RepeaterView));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        private void Populate()
        {
            // Children are cleared before the null check, so setting ItemsSource to null empties
            // the stack.
            Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                // If ItemTemplate is null, or its content is not a View (for example a cell), the
                // item's ToString text is shown instead; a null item gives an empty label.
                var view = ItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    if (ItemClickCommand?.CanExecute(item) == true)
                    {
                        ItemClickCommand.Execute(item);
                    }
                };
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }
}
