/*
 * Sport activity answer holding an integer id, an integer type and a description string.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class SportActivityValueDto
    {
        public int SportActivityId { get; set; }

        public int SportActivityType { get; set; }

        public string Description { get; set; }
    }
}
