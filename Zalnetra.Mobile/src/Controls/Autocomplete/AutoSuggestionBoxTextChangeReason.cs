/*
 * Three reasons the suggestion box text changed: user input, code, or a chosen suggestion.
 */
namespace Zalnetra.Mobile.Controls.Autocomplete
{
    public enum AutoSuggestionBoxTextChangeReason
    {
        UserInput,
        ProgrammaticChange,
        SuggestionChosen
    }
}
