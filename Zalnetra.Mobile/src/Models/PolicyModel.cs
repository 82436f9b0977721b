/*
 * Pairs a policy's display text with its PilicyType number.
 */
namespace Zalnetra.Mobile.Models
{
    public class PolicyModel
    {
        public string DisplayText { get; set; }

        public int PilicyType { get; set; }
    }
}
