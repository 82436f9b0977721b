/*
 * Pairs a boolean value with the text shown for it.
 */
namespace Zalnetra.Mobile.Models
{
    public class BooleanItemModel
    {
        public bool Value { get; set; }
        public string DisplayText { get; set; }
    }
}
