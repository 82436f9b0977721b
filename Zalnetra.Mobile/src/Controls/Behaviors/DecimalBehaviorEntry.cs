using System;
using System.Text.RegularExpressions;
using Zalnetra.Mobile.Controls;
using Zalnetra.Mobile.Controls.Behaviors;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.Behaviors
{
    /// <summary>
    /// Decimal behavior entry.
    /// </summary>
    public class DecimalBehaviorEntry : Behavior<CustomEntry>
    {
        /// <summary>
        /// Gets or sets the number of places.
        /// </summary>
        /// <value>The number of places.</value>
        public int NumberOfPlaces { get; set; } = 2;

        /// <summary>
        /// Gets or sets the nullable double maximum value.
        /// </summary>
        /// <value>The max value.</value>
        public double? MaxValue { get; set; }

        /// <summary>
        /// Called when attached to the entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        protected override void OnAttachedTo(CustomEntry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            entry.Unfocused += Entry_Unfocused;

            base.OnAttachedTo(entry);
        }

        /// <summary>
        /// Called when detaching from the entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        protected override void OnDetachingFrom(CustomEntry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            entry.Unfocused -= Entry_Unfocused;

            base.OnDetachingFrom(entry);
        }
        /// <summary>
        /// Formats to NumberOfPlaces decimals: with 2, "5" becomes "5.00".
        /// </summary>
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            if (!e.IsFocused)
            {
                var entry = sender as CustomEntry;
                if (double.TryParse(entry.Text, out var result))
                {
                    entry.Text = string.Format("{0:F" + NumberOfPlaces + "}", result);
                }
            }
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Blank text is accepted as typed, so the field can be cleared.
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                var entry = sender as CustomEntry;

                // With NumberOfPlaces 2, "12.", "12.34" and ".5" match, but "12.345" does not.
                bool isValid = Regex.IsMatch(args.NewTextValue, "^(\\d+(\\.\\d{0," + NumberOfPlaces.ToString() + "})?|\\.?\\d{1," + NumberOfPlaces.ToString() + "})$");
                // Rejected input falls back to the previous text.
                string text = args.OldTextValue;

                if (isValid)
                {
                    if (MaxValue != null && double.TryParse(args.NewTextValue, out var numberValue))
                    {
                        // A value above MaxValue is rejected. MaxValue itself is allowed.
                        if (numberValue <= MaxValue.Value)
                        {
                            text = args.NewTextValue;
                        }
                    }
                    else
                    {
                        text = args.NewTextValue;
                    }
                }

                // Collapses repeated leading zeros: "00" becomes "0" and "005" becomes "05". A
                // single leading zero, as in "05", is kept.
                if (!string.IsNullOrWhiteSpace(text) && text.StartsWith("00", StringComparison.Ordinal))
                {
                    text = "0" + text.TrimStart('0');
                }

                // Assigning only on a difference avoids a TextChanged loop.
                if (!(text ?? string.Empty).Equals(entry.Text))
                {
                    entry.Text = text;
                }
            }
        }
    }
}
