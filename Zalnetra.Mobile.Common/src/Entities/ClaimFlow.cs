/*
 * Holds one claim flow question: its text, description, QuestionTypes kind, display paths and an
 * untyped array of source values.
 */
namespace Zalnetra.Mobile.Common.Entities
{
    using Zalnetra.Mobile.Common.Enums;

    public class ClaimFlow
    {
        public string DisplayPaths { get; set; }

        public string QuestionDescription { get; set; }

        public QuestionTypes QuestionType { get; set; }

        public string QuestionText { get; set; }

        public object[] Source { get; set; }
    }
}
