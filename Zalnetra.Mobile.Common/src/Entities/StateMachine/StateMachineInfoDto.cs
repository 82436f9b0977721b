/*
 * One state machine position, made of its question, state and step, plus flags for the end of the
 * workflow and for hiding it from the state history.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine
{
    using Zalnetra.Mobile.Common.Enums;

    public class StateMachineInfoDto
    {
        public StateQuestion Question { get; set; }

        public StateMachineStates State { get; set; }

        public StateMachineSteps Step { get; set; }

        public bool IsEndOfWorkflow { get; set; }

        public bool HideFromStateHistory { get; set; }
    }
}
