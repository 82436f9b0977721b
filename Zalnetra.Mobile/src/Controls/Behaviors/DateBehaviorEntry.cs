/*
 * Formats a date entry as the user types and tracks the date it holds. Setting Mask records which
 * mask positions hold literal characters (anything other than 'X'). Each text change clears the
 * error, trims a keystroke that is too long or not a digit, and inserts the literal characters.
 * Once the text is as long as the mask, it is read as month and year and checked against the
 * bounds, and Date, DateChanged and ErrorMessageChanged are updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zalnetra.Mobile.Controls;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.Behaviors
{
    /// <summary>
    /// Date behavior entry.
    /// </summary>
    public class DateBehaviorEntry : Behavior<CustomEntry>
    {
        /// <summary>
        /// Maps each literal's index in the mask to its character; a mask of "XX/XX" gives {2:
        /// '/'}. It is null while the mask is empty, and the text handler then leaves the text
        /// alone.
        /// </summary>
        private IDictionary<int, char> _positions;
        private string _mask;

        /// <summary>
        /// Occurs when date changed.
        /// </summary>
        public event EventHandler<DateTime?> DateChanged;

        /// <summary>
        /// Occurs when error message changed.
        /// </summary>
        public event EventHandler<string> ErrorMessageChanged;

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        /// <value>The mask.</value>
        public string Mask
        {
            get => _mask;
            set
            {
                _mask = value;
                // Rebuilds the positions so they always match the current mask.
                SetPositions();
            }
        }

        /// <summary>
        /// Gets or sets the minimum date (inclusive).
        /// </summary>
        /// <value>The minimum date.</value>
        public DateTime? MinimumDate { get; set; }

        /// <summary>
        /// Gets or sets the maximum date (inclusive).
        /// </summary>
        /// <value>The maximum date.</value>
        public DateTime? MaximumDate { get; set; }

        /// <summary>
        /// Gets or sets the actual date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Called when attached to the entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        protected override void OnAttachedTo(CustomEntry entry)
        {
            entry.TextChanged += OnEntryTextChanged;

            base.OnAttachedTo(entry);
        }

        /// <summary>
        /// Called when detaching from the entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        protected override void OnDetachingFrom(CustomEntry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;

            base.OnDetachingFrom(entry);
        }

        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var posList = new Dictionary<int, char>();

            for (var i = 0; i < Mask.Length; i++)
            {
                if (Mask[i] != 'X')
                    posList.Add(i, Mask[i]);
            }

            _positions = posList;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Cleared on every change, so an error only stays if the full-length check below fails
            // again.
            ErrorMessageChanged?.Invoke(this, "");

            var entry = sender as CustomEntry;
            var text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
                return;

            // Only the last character is tested, since this runs once per keystroke; dropping it
            // sets Text again, which raises this handler with the trimmed text.
            if (text.Length > _mask.Length || !RegexNumber(text))
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // A separator typed at the wrong position clears the input
            var separatorInTextIndex = text.IndexOf('/');
            if (separatorInTextIndex != -1 && separatorInTextIndex != Mask.IndexOf('/'))
            {
                text = "";
            }

            // Inserts each literal the text has already reached, working from the smallest index
            // up. With mask "XX/XX", the text "123" becomes "12/3".
            foreach (var item in _positions)
            {
                if (text.Length >= item.Key + 1)
                {
                    var character = item.Value.ToString();

                    if (text.Substring(item.Key, 1) != character)
                        text = text.Insert(item.Key, character);
                }
            }

            // Setting Text only when it differs keeps the handler from firing again for nothing;
            // the steps below go on with the local text.
            if (entry.Text != text)
            {
                entry.Text = text;
            }

            // Date Business logic
            if ((Mask ?? "").Length == (text ?? "").Length)
            {
                // Blank pieces are dropped, so parts[0] is the month and parts[1] the year. For
                // "05/27" this builds "27/5/01" and parses it with the current culture, and Date
                // changes only if the parse succeeds.
                var parts = text.Split('/').Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
                if (DateTime.TryParse($"{int.Parse(parts[1])}/{int.Parse(parts[0])}/01", out var parsedResult))
                {
                    Date = parsedResult;

                    // Both bounds are inclusive; a date outside them is cleared and an error
                    // message is chosen below.
                    if ((MinimumDate != null && MinimumDate > Date) || (MaximumDate != null && MaximumDate < Date))
                    {
                        Date = null;

                        var message = "";
                        if (MinimumDate != null && MaximumDate != null)
                            message = $"Your date must be before {MaximumDate.Value.AddMonths(1).ToString("MM/yyyy")} and after {MinimumDate.Value.ToString("MM/yyyy")}";
                        else if (MaximumDate != null)
                            message = $"Your date must be before {MaximumDate.Value.AddMonths(1).ToString("MM/yyyy")}";
                        else if (MinimumDate != null)
                            message = $"Your date must be after {MinimumDate.Value.ToString("MM/yyyy")}";

                        ErrorMessageChanged?.Invoke(this, message);
                    }
                    // Raised after every successful parse, with null when the date was out of
                    // range.
                    DateChanged?.Invoke(this, Date);
                }
            }
            else
            {
                // Text shorter than the mask holds no date, so listeners get null while the user
                // is still typing.
                Date = null;
                DateChanged?.Invoke(this, Date);
            }
        }

        /// <summary>
        /// Returns true for empty text or a trailing backslash, and otherwise whether the last
        /// character is a single digit.
        /// </summary>
        private bool RegexNumber(string text)
        {
            text = text ?? "";

            string character;
            if (text.Length > 0)
            {
                character = text.Last().ToString();

                if (@"\".Equals(character))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            if (!string.IsNullOrEmpty(character))
            {
                var regex = new Regex(@"^\d$");

                return regex.Match(character).Success;
            }
            else
            {
                return true;
            }
        }
    }
}
