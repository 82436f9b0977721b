// Stands in for the phone's screen: the page the user sees, written out as text, with a numbered
// reference on everything the user can tap, type into, pick or switch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zalnetra.Stubs;

namespace Zalnetra.AndroidHost
{
    /// <summary>
    /// Something on the screen the user can act on.
    /// </summary>
    internal sealed class Target
    {
        public Target(string kind, string label, Element element, Action<string> act)
        {
            Kind = kind;
            Label = label ?? string.Empty;
            Element = element;
            Act = act;
        }

        /// <summary>
        /// "button", "tap", "item", "tab", "toolbar", "entry", "switch", "picker" or "date".
        /// </summary>
        public string Kind { get; }

        public string Label { get; }

        public Element Element { get; }

        /// <summary>
        /// Acts with the command's argument (the text to type, the choice to pick).
        /// </summary>
        public Action<string> Act { get; }
    }

    /// <summary>
    /// The screen as text: the shown page's title, tabs, toolbar, views and list items, then any
    /// open dialogs.
    /// </summary>
    internal sealed class ScreenText
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<Target> _targets = new List<Target>();
        private string _lastLabel;

        private ScreenText()
        {
        }

        public IReadOnlyList<Target> Targets
        {
            get { return _targets; }
        }

        public string Text
        {
            get { return _text.ToString(); }
        }

        /// <summary>
        /// Writes out what the device shows now.
        /// </summary>
        public static ScreenText Capture()
        {
            var screen = new ScreenText();
            screen.WriteScreen();
            return screen;
        }

        /// <summary>
        /// Finds a target by its number, or by its label (exactly, then as a part; case ignored).
        /// </summary>
        public Target Find(string reference)
        {
            if (int.TryParse(reference, out var number))
            {
                return number >= 1 && number <= _targets.Count ? _targets[number - 1] : null;
            }

            return _targets.FirstOrDefault(t => string.Equals(t.Label, reference, StringComparison.OrdinalIgnoreCase))
                ?? _targets.FirstOrDefault(t => t.Label.IndexOf(reference, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private void WriteScreen()
        {
            var shown = HeadlessScreen.Shown;
            if (shown.Count == 0)
            {
                Line(0, "(no page)");
                return;
            }

            var page = shown[shown.Count - 1];
            var title = Title(shown);
            Line(0, $"== {title}{(title.Length > 0 ? " " : string.Empty)}[{page.GetType().Name}]");
            foreach (var tabbed in shown.OfType<TabbedPage>())
            {
                var tabs = new StringBuilder("tabs:");
                foreach (var child in tabbed.Children)
                {
                    var target = Add("tab", child.Title, child, _ => tabbed.CurrentPage = child);
                    tabs.Append($" [{target}] {child.Title}{(child == tabbed.CurrentPage ? "*" : string.Empty)}");
                }

                Line(0, tabs.ToString());
            }

            foreach (var item in shown.SelectMany(p => p.ToolbarItems))
            {
                Line(0, $"[{Add("toolbar", item.Text, item, _ => ((IMenuItemController)item).Activate())}] toolbar \"{item.Text}\"");
            }

            var titleView = NavigationPage.GetTitleView(page);
            if (titleView != null)
            {
                Visit(titleView, 0);
            }

            Visit(page, 0);
            lock (DeviceDialogs.Open)
            {
                foreach (var dialog in DeviceDialogs.Open)
                {
                    var message = string.IsNullOrEmpty(dialog.Message) ? string.Empty : ": " + Flat(dialog.Message);
                    var buttons = string.Concat(dialog.Buttons.Select(b => $" [{b}]"));
                    Line(0, $"! {dialog.Kind} \"{Flat(dialog.Title)}\"{message}{buttons}");
                }
            }
        }

        private static string Title(IReadOnlyList<Page> shown)
        {
            for (var i = shown.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(shown[i].Title))
                {
                    return Flat(shown[i].Title);
                }
            }

            return string.Empty;
        }

        private void Visit(Element element, int depth)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
            {
                return;
            }

            var view = element as View;
            var tap = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null && !(element is Label))
            {
                var label = FirstText(element);
                Line(depth, $"[{Add("tap", label, element, _ => tap.SendTapped(view))}] tap{Disabled(element)}:");
                depth++;
            }

            switch (element)
            {
                case Label label:
                    WriteLabel(label, tap, depth);
                    return;
                case Button button:
                    Line(depth, $"[{Add("button", button.Text, button, _ => Enabled(button, button.SendClicked))}] button \"{Flat(button.Text)}\"{Disabled(button)}");
                    return;
                case ImageButton imageButton:
                    var name = imageButton.AutomationId ?? (imageButton.Source as FileImageSource)?.File;
                    Line(depth, $"[{Add("button", name, imageButton, _ => Enabled(imageButton, imageButton.SendClicked))}] button ({name}){Disabled(imageButton)}");
                    return;
                case Entry entry:
                    WriteInput(entry, entry.Placeholder, entry.Text, entry.IsPassword, depth, text => entry.Text = text);
                    return;
                case Editor editor:
                    WriteInput(editor, editor.Placeholder, editor.Text, false, depth, text => editor.Text = text);
                    return;
                case Switch toggle:
                    Line(depth, $"[{Add("switch", _lastLabel, toggle, _ => Enabled(toggle, () => toggle.IsToggled = !toggle.IsToggled))}] switch {(toggle.IsToggled ? "on" : "off")}{Disabled(toggle)}");
                    return;
                case CheckBox check:
                    Line(depth, $"[{Add("switch", _lastLabel, check, _ => Enabled(check, () => check.IsChecked = !check.IsChecked))}] check {(check.IsChecked ? "on" : "off")}{Disabled(check)}");
                    return;
                case Picker picker:
                    WritePicker(picker, depth);
                    return;
                case DatePicker date:
                    var dateLabel = _lastLabel;
                    Line(depth, $"[{Add("date", dateLabel, date, text => Enabled(date, () => date.Date = DateTime.TryParse(text, out var day) ? day : throw new HostException("a date is yyyy-mm-dd")))}] date {date.Date:yyyy-MM-dd}{Disabled(date)}");
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Line(depth, "(busy)");
                    }

                    return;
                case WebView web:
                    var html = (web.Source as HtmlWebViewSource)?.Html;
                    Line(depth, html == null ? $"web {(web.Source as UrlWebViewSource)?.Url}" : "web:");
                    foreach (var shownLine in WebText(html))
                    {
                        Line(depth + 1, shownLine);
                    }

                    return;
                case Image image:
                    if (tap != null)
                    {
                        Line(depth, $"image ({(image.Source as FileImageSource)?.File})");
                    }

                    return;
                case ListView list:
                    WriteListView(list, depth);
                    return;
                case ItemsView items:
                    WriteItemsView(items, depth);
                    return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Visit(child, depth);
            }
        }

        private void WriteLabel(Label label, TapGestureRecognizer tap, int depth)
        {
            var text = label.FormattedText != null
                ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
                : label.Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            _lastLabel = Flat(text);
            if (tap != null)
            {
                Line(depth, $"[{Add("tap", _lastLabel, label, _ => tap.SendTapped(label))}] tap \"{_lastLabel}\"");
            }
            else
            {
                Line(depth, _lastLabel);
            }

            foreach (var span in label.FormattedText?.Spans ?? Enumerable.Empty<Span>())
            {
                var spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (spanTap != null && !string.IsNullOrWhiteSpace(span.Text))
                {
                    Line(depth + 1, $"[{Add("tap", Flat(span.Text), span, _ => spanTap.SendTapped(label))}] link \"{Flat(span.Text)}\"");
                }
            }
        }

        private void WriteInput(InputView input, string placeholder, string text, bool isPassword, int depth, Action<string> setText)
        {
            var label = string.IsNullOrEmpty(placeholder) ? _lastLabel : placeholder;
            var shown = isPassword ? new string('*', text?.Length ?? 0) : Flat(text);
            if (input.IsReadOnly)
            {
                Line(depth, $"entry \"{Flat(label)}\" = \"{shown}\" (read-only)");
                return;
            }

            var target = Add("entry", label, input, value => Enabled(input, () => TypeInto(input, setText, value)));
            Line(depth, $"[{target}] entry \"{Flat(label)}\" = \"{shown}\"{Disabled(input)}");
        }

        private void WritePicker(Picker picker, int depth)
        {
            var label = string.IsNullOrEmpty(picker.Title) ? _lastLabel : picker.Title;
            var target = Add("picker", label, picker, choice => Enabled(picker, () =>
            {
                var index = int.TryParse(choice, out var number) ? number : picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, choice, StringComparison.OrdinalIgnoreCase)));
                if (index < 0 || index >= picker.Items.Count)
                {
                    throw new HostException($"no choice \"{choice}\"");
                }

                picker.SelectedIndex = index;
            }));
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.Empty;
            var choices = string.Join(" | ", picker.Items.Select((item, i) => $"{i}:{Flat(item)}"));
            Line(depth, $"[{target}] picker \"{Flat(label)}\" = \"{Flat(selected)}\" ({choices}){Disabled(picker)}");
        }

        private void WriteListView(ListView list, int depth)
        {
            // Every row of the list is written out, with no scrolling; a device's ListView shows
            // only the rows that fit on the screen and makes the others as the user scrolls.
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    WriteCell(list, group.HeaderContent, depth, null);
                    for (var i = 0; i < group.Count; i++)
                    {
                        var groupIndex = g;
                        var inGroupIndex = i;
                        WriteCell(list, group[i], depth + 1, cell => list.NotifyRowTapped(groupIndex, inGroupIndex, cell));
                    }
                }

                return;
            }

            for (var i = 0; i < templated.Count; i++)
            {
                var index = i;
                WriteCell(list, templated[i], depth, cell => list.NotifyRowTapped(index, cell));
            }
        }

        private void WriteCell(ListView list, Cell cell, int depth, Action<Cell> tapped)
        {
            if (cell == null)
            {
                return;
            }

            var text = cell is TextCell textCell
                ? Flat(string.Join(" / ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t))))
                : FirstText((cell as ViewCell)?.View);
            if (tapped != null && cell.IsEnabled)
            {
                var selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext) ? " (selected)" : string.Empty;
                Line(depth, $"[{Add("item", text, cell, _ => tapped(cell))}] item{selected}:");
            }
            else
            {
                Line(depth, tapped == null ? "group:" : "item:");
            }

            if (cell is ViewCell viewCell)
            {
                Visit(viewCell.View, depth + 1);
            }
            else
            {
                Line(depth + 1, text);
            }
        }

        private void WriteItemsView(ItemsView items, int depth)
        {
            var selectable = items as SelectableItemsView;
            // Every item of the source is written out, with no scrolling; a device's
            // CollectionView shows only the items that fit on the screen.
            foreach (var item in (items.ItemsSource as IEnumerable ?? Enumerable.Empty<object>()).Cast<object>())
            {
                var content = ItemContent(items, item);
                var text = content == null ? Flat(item?.ToString()) : FirstText(content);
                if (selectable != null && selectable.SelectionMode != SelectionMode.None)
                {
                    var selected = selectable.SelectedItem != null && Equals(selectable.SelectedItem, item) ? " (selected)" : string.Empty;
                    Line(depth, $"[{Add("item", text, content ?? (Element)items, _ => selectable.SelectedItem = item)}] item{selected}:");
                }
                else
                {
                    Line(depth, "item:");
                }

                if (content != null)
                {
                    Visit(content, depth + 1);
                }
                else
                {
                    Line(depth + 1, text);
                }
            }
        }

        /// <summary>
        /// The view an item template makes for an item, as the platform's item view holds it.
        /// </summary>
        private static View ItemContent(ItemsView items, object item)
        {
            // Each call builds a new view from the template, so nothing a view held survives from
            // one capture to the next; a device's CollectionView keeps its item views while they
            // stay on screen.
            var template = items.ItemTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, items);
            }

            if (!(template?.CreateContent() is View view))
            {
                return null;
            }

            view.BindingContext = item;
            view.Parent = items;
            return view;
        }

        private void TypeInto(InputView input, Action<string> setText, string value)
        {
            SetFocused(input, true);
            // The whole value is set in one assignment, so TextChanged fires once with the final
            // text; on a device the Android keyboard changes the text as each character is typed,
            // and TextChanged fires for each change.
            setText(value);
            SetFocused(input, false);
        }

        /// <summary>
        /// Focuses or unfocuses a view as the platform does when the user taps into it or away.
        /// </summary>
        private static void SetFocused(VisualElement element, bool focused)
        {
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        /// <summary>
        /// A disabled view throws HostException here, whereas on a device Xamarin.Forms ignores a
        /// tap on a disabled view and nothing happens.
        /// </summary>
        private static void Enabled(VisualElement element, Action act)
        {
            if (!element.IsEnabled)
            {
                throw new HostException("it is disabled");
            }

            act();
        }

        private static string Disabled(Element element)
        {
            return element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : string.Empty;
        }

        /// <summary>
        /// The first text inside an element, to name it.
        /// </summary>
        private static string FirstText(Element element)
        {
            switch (element)
            {
                case null:
                    return string.Empty;
                case Label label:
                    return Flat(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                case Button button:
                    return Flat(button.Text);
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }

                var text = FirstText(child);
                if (!string.IsNullOrWhiteSpace(text))
                {
                    return text;
                }
            }

            return string.Empty;
        }

        private int Add(string kind, string label, Element element, Action<string> act)
        {
            _targets.Add(new Target(kind, Flat(label), element, act));
            return _targets.Count;
        }

        private void Line(int depth, string text)
        {
            _text.Append(' ', depth * 2).AppendLine(text);
        }

        /// <summary>
        /// The lines a browser shows for the HTML: no head, script or style; block tags break the line,
        /// other tags are spaces; entities decoded; blank lines dropped.
        /// </summary>
        private static IEnumerable<string> WebText(string html)
        {
            // Unlike a browser, scripts are never run and CSS is ignored. Text that a script would
            // add is missing, and elements that styles hide are still written out as the markup
            // has them.
            var text = Regex.Replace(html ?? string.Empty, @"<(head|script|style)\b.*?</\1\s*>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(Regex.Replace(text, @"\s+", " "), @"</?(br|p|div|li|ul|ol|header|footer|h\d|tr|table|hr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            return text.Split('\n').Select(t => Regex.Replace(t, @"\s+", " ").Trim()).Where(t => t.Length > 0);
        }

        private static string Flat(string text)
        {
            return (text ?? string.Empty).Trim().Replace("\r\n", "\n").Replace("\n", " / ");
        }
    }
}
