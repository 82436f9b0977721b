/*
 * Presents a tappable field that opens a suggestion list of ItemsSource items and, when
 * EnabledSearch is on, a search input that filters that list. The constructor binds the inner
 * AutoSuggestBoxCtrl's matching properties to Text, DisplayMemberPath, SelectedItem and
 * EnabledSearch. ItemsSource is copied into a private list, and Text changes filter that copy, but
 * only while the suggestion list is open. A tap toggles the list. A chosen suggestion, lost focus
 * or a new SelectedItem all go through HideSearchInputCtrl, which closes the list and, with search
 * on, clears Text.
 */
using Zalnetra.Mobile.Common.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Controls.Autocomplete
{
    public partial class DropdownView : ContentView
    {
        /// <summary>
        /// Copies the assigned list into _source item by item, so filtering works on a snapshot.
        /// Items added to the bound list later are not searched until ItemsSource is assigned
        /// again. A null or non-IList value replaces _source with an empty list.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(DropdownView),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldVal, newVal) =>
            {
                if (bindable is DropdownView ctrl)
                {
                    if (newVal is IList list)
                    {
                        ctrl._source.Clear();
                        foreach (var listItem in list)
                        {
                            ctrl._source.Add(listItem);
                        }
                    }
                    else
                    {
                        ctrl._source = new List<object>();
                    }
                }
            }
            );

        /// <summary>
        /// Shows the new selection in SelectedLbl. A string is shown as is; otherwise it is
        /// formatted through DisplayMemberPath, and with no path the label is cleared. The bottom
        /// line turns accent-colored for a non-null selection and grey for null.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(DropdownView),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldVal, newVal) =>
            {
                if (bindable is DropdownView ctrl)
                {
                    string selectedText = null;
                    if (newVal is string stringText)
                    {
                        selectedText = stringText;
                    }
                    else if (!string.IsNullOrWhiteSpace(ctrl.DisplayMemberPath))
                    {
                        selectedText = MemberPathHelper.FormatType(newVal, ctrl.DisplayMemberPath);
                    }
                    ctrl.SelectedLbl.Text = selectedText;
                    ctrl.BottomLine.Color = newVal != null ? ResourcesHelper.AccentColor : ResourcesHelper.SuvaGreyColor;
                    // Each selection change, including a reset to null, closes the list and, with
                    // search on, clears the search text.
                    ctrl.HideSearchInputCtrl();
                }
            }
            );

        /// <summary>
        /// Has no change callback, so setting it does not redraw the current label; it is used on
        /// the next SelectedItem change or filter pass.
        /// </summary>
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(
            nameof(DisplayMemberPath),
            typeof(string),
            typeof(DropdownView));

        /// <summary>
        /// Filters only while the list is open, so clearing Text after the list closes leaves the
        /// suggestions alone. Blank text restores the full ItemsSource rather than the copy.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(DropdownView),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldVal, newVal) =>
            {
                if (bindable is DropdownView ctrl && ctrl.AutoSuggestBoxCtrl.IsSuggestionListOpen)
                {
                    var searchText = newVal as string;
                    if (string.IsNullOrWhiteSpace(searchText))
                    {
                        ctrl.AutoSuggestBoxCtrl.ItemsSource = ctrl.ItemsSource;
                    }
                    else
                    {
                        // Matches case-insensitively on each item's display text and drops items
                        // whose text is blank. For example, a search for "AN" keeps an item shown
                        // as "Banana", because "banana" contains "an".
                        ctrl.AutoSuggestBoxCtrl.ItemsSource = ctrl._source?.Where(x =>
                        {
                            var valueText = MemberPathHelper.FormatType(x, ctrl.DisplayMemberPath) ?? string.Empty;
                            if (string.IsNullOrWhiteSpace(valueText))
                            {
                                return false;
                            }
                            return valueText.ToLower().Contains(searchText.ToLower());
                        }).ToList();
                    }
                }
            });

        /// <summary>
        /// Defaults to false, and it also drives the inner box's IsEnabled, so the inner box stays
        /// disabled unless search is on.
        /// </summary>
        public static readonly BindableProperty EnabledSearchProperty = BindableProperty.Create(
           nameof(EnabledSearch),
           typeof(bool),
           typeof(DropdownView),
           false,
           BindingMode.OneWay);


        private List<object> _source;
        /// <summary>
        /// Whether the list is open; flipped by each tap and reset to false wherever the list
        /// closes.
        /// </summary>
        private bool _isOpenedList;

        public DropdownView()
        {
            InitializeComponent();
            _source = new List<object>();

            AutoSuggestBoxCtrl.SetBinding(AutoSuggestBox.TextProperty, new Binding(nameof(Text), source: this));
            AutoSuggestBoxCtrl.SetBinding(AutoSuggestBox.DisplayMemberPathProperty, new Binding(nameof(DisplayMemberPath), source: this));
            AutoSuggestBoxCtrl.SetBinding(AutoSuggestBox.SelectedItemProperty, new Binding(nameof(SelectedItem), source: this));
            AutoSuggestBoxCtrl.SetBinding(AutoSuggestBox.IsDropdownSearchProperty, new Binding(nameof(EnabledSearch), source: this));
            AutoSuggestBoxCtrl.SetBinding(AutoSuggestBox.IsEnabledProperty, new Binding(nameof(EnabledSearch), source: this));

            AutoSuggestBoxCtrl.SuggestionChosen += AutoSuggestBoxCtrl_SuggestionChosen;
            AutoSuggestBoxCtrl.Unfocused += AutoSuggestBoxCtrl_Unfocused;

            // Each tap flips the open state; with search on, it also fades the search input in or
            // out.
            TapGestureRecognizerCtrl.Command = new Command(() =>
            {
                _isOpenedList = !_isOpenedList;

                if (EnabledSearch)
                {
                    if (_isOpenedList)
                    {
                        ShowSearchInputCtrl();
                    }
                    else
                    {
                        HideSearchInputCtrl();
                    }
                }

                // Resets the inner box to the full list before opening, dropping any earlier
                // filter result.
                AutoSuggestBoxCtrl.ItemsSource = ItemsSource;
                AutoSuggestBoxCtrl.IsSuggestionListOpen = _isOpenedList;
            });

            BottomLine.Color = ResourcesHelper.SuvaGreyColor;

            // On Android, when the page disappears, the list closes and the search field fades
            // out. The app outlives this control, so its handler holds the control weakly and
            // unsubscribes once the control is gone.
            if (Device.RuntimePlatform == Device.Android)
            {
                var control = new WeakReference<DropdownView>(this);
                // Declared null first so the lambda can refer to itself when unsubscribing.
                EventHandler<Page> pageDisappearing = null;
                pageDisappearing = (sender, e) =>
                {
                    if (!control.TryGetTarget(out var dropdown))
                    {
                        (App.Current as App).PageDisappearing -= pageDisappearing;
                        return;
                    }
                    dropdown.SearchInputCtrl.FadeTo(0, 250);
                    dropdown._isOpenedList = false;
                    dropdown.AutoSuggestBoxCtrl.IsSuggestionListOpen = false;
                };
                (App.Current as App).PageDisappearing += pageDisappearing;
            }
        }

        /// <summary>
        /// Leaving the inner box and picking a suggestion both close the list the same way.
        /// </summary>
        private void AutoSuggestBoxCtrl_Unfocused(object sender, FocusEventArgs e)
        {
            HideSearchInputCtrl();
        }

        private void AutoSuggestBoxCtrl_SuggestionChosen(object sender, AutoSuggestBoxSuggestionChosenEventArgs e)
        {
            HideSearchInputCtrl();
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool EnabledSearch
        {
            get { return (bool)GetValue(EnabledSearchProperty); }
            set { SetValue(EnabledSearchProperty, value); }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Only disabling is handled: the bottom line and label turn grey, and re-enabling does
            // not restore them here. The bottom line is recolored on the next SelectedItem change.
            if (propertyName == IsEnabledProperty.PropertyName && !IsEnabled)
            {
                BottomLine.Color = SelectedLbl.TextColor = ResourcesHelper.SuvaGreyColor;
            }

            base.OnPropertyChanged(propertyName);
        }

        private void HideSearchInputCtrl()
        {
            _isOpenedList = false;
            AutoSuggestBoxCtrl.IsSuggestionListOpen = false;

            if (EnabledSearch)
            {
                // The fade is not awaited, so Text is cleared while the 250 ms fade runs.
                SearchInputCtrl.FadeTo(0, 250);

                // Clearing Text runs the Text callback, but the list was closed just above, so no
                // filtering happens.
                Text = string.Empty;
            }
        }

        private void ShowSearchInputCtrl()
        {
            // Changes opacity only; the tap command opens the list.
            SearchInputCtrl.FadeTo(1, 250);
        }
    }
}
