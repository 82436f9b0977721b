/*
 * Search box whose suggestion buttons live in a private, initially hidden StackLayout. Populate
 * rebuilds that layout from ItemsSource whenever ItemsSource is assigned or DisplayMemberPath
 * changes. IsSuggestionListOpen is simply that layout's visibility. Text is shared two-way with
 * the inner Entry, so typing updates whatever Text is bound to.
 */
using System;
using System.Collections;
using Xamarin.Forms;
using Zalnetra.Mobile.Common.Tools;

namespace Zalnetra.Mobile.Controls.Autocomplete
{
    /// <summary>
    /// A search box with a suggestion list. The list shows ItemsSource, each item labelled by
    /// DisplayMemberPath, while IsSuggestionListOpen; choosing one makes it the SelectedItem,
    /// closes the list and raises SuggestionChosen. The search field shows only for a dropdown
    /// search.
    /// </summary>
    public class AutoSuggestBox : ContentView
    {
        /// <summary>
        /// Two-way by default, so text typed in the Entry reaches the bound source without the page
        /// asking for TwoWay.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoSuggestBox), null, BindingMode.TwoWay);
        /// <summary>
        /// Changing the path relabels the suggestions by rebuilding every button. When ItemsSource
        /// is still null, the rebuild runs over an empty array and adds nothing.
        /// </summary>
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(AutoSuggestBox),
            propertyChanged: (bindable, oldValue, newValue) => ((AutoSuggestBox)bindable).Populate());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(AutoSuggestBox), null, BindingMode.TwoWay);
        public static readonly BindableProperty IsDropdownSearchProperty = BindableProperty.Create(nameof(IsDropdownSearch), typeof(bool), typeof(AutoSuggestBox), false);

        /// <summary>
        /// Hidden from the start, so the list stays closed until IsSuggestionListOpen is set true.
        /// </summary>
        private readonly StackLayout _list = new StackLayout { IsVisible = false };
        /// <summary>
        /// Kept in a field rather than a bindable property, so only assigning ItemsSource rebuilds
        /// the list. Items added to or removed from the same collection afterwards are not shown.
        /// </summary>
        private IList _itemsSource;

        public event EventHandler<AutoSuggestBoxSuggestionChosenEventArgs> SuggestionChosen;

        public AutoSuggestBox()
        {
            var entry = new Entry();
            // The binding's source is this control, so the Entry follows Text whatever
            // BindingContext it inherits.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // IsDropdownSearch defaults to false, which keeps the Entry hidden until it is set.
            entry.SetBinding(IsVisibleProperty, new Binding(nameof(IsDropdownSearch), source: this));
            Content = new StackLayout { Children = { entry, _list } };
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsDropdownSearch
        {
            get { return (bool)GetValue(IsDropdownSearchProperty); }
            set { SetValue(IsDropdownSearchProperty, value); }
        }

        public bool HideResults { get; set; }

        public double SuggestionListTopSpacing { get; set; }

        public double SuggestionListMaxHeight { get; set; }

        public IList ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Populate();
            }
        }

        public bool IsSuggestionListOpen
        {
            get { return _list.IsVisible; }
            set
            {
                _list.IsVisible = value;
                // With no argument, OnPropertyChanged takes the caller's name,
                // IsSuggestionListOpen. Bindings to this plain property therefore still hear that
                // it changed.
                OnPropertyChanged();
            }
        }

        private void Populate()
        {
            // Clearing first makes each call replace the buttons rather than append to them.
            _list.Children.Clear();
            foreach (var item in _itemsSource ?? new object[0])
            {
                // The label is worked out once, here. A later change to the item shows only after
                // the next rebuild.
                var button = new Button { Text = MemberPathHelper.FormatType(item, DisplayMemberPath) };
                // The foreach variable is fresh on each pass, so each handler captures the item
                // its own button was made for.
                button.Clicked += (sender, e) =>
                {
                    // SelectedItem is written and the list closed before the event is raised, so
                    // SuggestionChosen handlers already see the new selection and a closed list.
                    SelectedItem = item;
                    IsSuggestionListOpen = false;
                    SuggestionChosen?.Invoke(this, new AutoSuggestBoxSuggestionChosenEventArgs(item));
                };
                _list.Children.Add(button);
            }
        }
    }

    /// <summary>
    /// The suggestion the user chose.
    /// </summary>
    public class AutoSuggestBoxSuggestionChosenEventArgs : EventArgs
    {
        public AutoSuggestBoxSuggestionChosenEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }
}
