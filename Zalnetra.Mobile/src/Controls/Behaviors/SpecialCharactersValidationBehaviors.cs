using Zalnetra.Mobile.Controls;
using Zalnetra.Mobile.Tools;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.Behaviors
{
    /// <summary>
    /// Special characters validation behavior editor.
    /// </summary>
    public class SpecialCharactersValidationBehaviorEditor : Behavior<CustomEditor>
    {
        /// <summary>
        /// Called when attached to the editor.
        /// </summary>
        /// <param name="editor">Editor.</param>
        protected override void OnAttachedTo(CustomEditor editor)
        {
            // Pairs with the removal in OnDetachingFrom, so a detached behavior no longer rewrites
            // the editor's text.
            editor.TextChanged += OnEntryTextChanged;

            base.OnAttachedTo(editor);
        }

        /// <summary>
        /// Called when detaching from the editor.
        /// </summary>
        /// <param name="editor">Editor.</param>
        protected override void OnDetachingFrom(CustomEditor editor)
        {
            editor.TextChanged -= OnEntryTextChanged;

            base.OnDetachingFrom(editor);
        }

        /// <summary>
        /// Rewrites every non-blank change through ValidHelper. The assignment raises TextChanged
        /// again with the result.
        /// </summary>
        private static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Blank or whitespace-only text is left unchanged.
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                ((Editor)sender).Text = ValidHelper.GetTextExceptSpecialCharacters(args.NewTextValue);
            }
        }
    }

    /// <summary>
    /// Special characters validation behavior entry.
    /// </summary>
    public class SpecialCharactersValidationBehaviorEntry : Behavior<CustomEntry>
    {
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

        /// <summary>
        /// Same rule as the editor version. The cast requires the sender to be an Entry.
        /// </summary>
        private static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                ((Entry)sender).Text = ValidHelper.GetTextExceptSpecialCharacters(args.NewTextValue);
            }
        }
    }
}
