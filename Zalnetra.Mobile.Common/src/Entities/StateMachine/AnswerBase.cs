/*
 * Answer with display text, hint text and an untyped Value, which typed subclasses hide rather
 * than override.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine
{
    public class AnswerBase
    {
        public string DisplayText { get; set; }

        public string HintText { get; set; }

        public object Value { get; set; }
    }
}
