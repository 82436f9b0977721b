/*
 * Formats a CustomEntry's text as the user types, following a mask where 'X' marks a free slot and
 * any other character is a literal placed at its index. Setting Mask rebuilds the literal
 * positions, and attaching subscribes to TextChanged; each rewrite of Text raises that event
 * again, so the handler re-runs until the text stops changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public class MaskedBehaviorEntry : Behavior<CustomEntry>
    {
        private string _mask = "";
        private int _hideTextLength = 0;
        /// <summary>
        /// Maps mask index to literal character, e.g. mask "XXX-XX" gives {3: '-'}; null for an
        /// empty mask, which turns formatting off.
        /// </summary>
        private IDictionary<int, char> _positions;

        public string Mask
        {
            get { return _mask; }
            set { _mask = value; SetPositions(); }
        }
        public int HideTextLength
        {
            get { return _hideTextLength; }
            set { _hideTextLength = value; }
        }

        #region Methods

        protected override void OnAttachedTo(CustomEntry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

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

            var positions = new Dictionary<int, char>();

            for (int index = 0; index < Mask.Length; index++)
            {
                if (Mask[index] != 'X')
                {
                    positions.Add(index, Mask[index]);
                }
            }

            _positions = positions;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as CustomEntry;
            string text = entry.Text;


            if (string.IsNullOrWhiteSpace(text) || _positions == null)
            {
                return;
            }

            // Input longer than the mask loses its last character, and that change re-enters this
            // handler.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // Runs once per enable flag: dashes are stripped and the first HideTextLength
            // characters become '*', e.g. length 3 turns "123-4" into "***4", which the loop below
            // makes "***-4"; the flag is cleared even when the text was too short.
            if(HideTextLength > 0  && entry.GetValueForMaskEnable() && !String.IsNullOrEmpty(text))
            {
                if (text.Replace("-", String.Empty).Length >= HideTextLength)
                {
                    text = text.Replace("-", String.Empty);
                    text = text.Remove(0, HideTextLength).Insert(0, String.Concat(Enumerable.Repeat("*", HideTextLength)));
                }
                entry.SetValueForEnableMask(false);

            }


            // Inserts each missing literal once the text reaches its index, e.g. "1234" under
            // "XXX-XX" becomes "123-4".
            foreach (var position in _positions)
            {
                if (text.Length >= position.Key + 1)
                {
                    var charAtPosition = position.Value.ToString();
                    if (text.Substring(position.Key, 1) != charAtPosition)
                    {
                        text = text.Insert(position.Key, charAtPosition);
                    }
                }
            }

            if (entry.Text != text)
            {
                entry.Text = text;
            }
        }

        #endregion
    }
}
