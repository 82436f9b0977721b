/*
 * State machine context that extends BaseCustomerDto. It holds the calling environment and entry
 * point as integers, the current state and step, and a state the client requests as its target. It
 * also keeps a list of past states, the transaction, user and Crn identifier strings, and a switch
 * for the simplified question flow.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine
{
    using System.Collections.Generic;
    using Zalnetra.Mobile.Common.Entities.Policy.Base;
    using Zalnetra.Mobile.Common.Enums;

    public class StateMachineContextDto : BaseCustomerDto
    {
        public int CallingEnvironment { get; set; }

        public StateMachineInfoDto ClientRequestedTargetState { get; set; }

        public StateMachineInfoDto CurrentState { get; set; }

        public StateMachineSteps CurrentStep { get; set; }

        public List<StateMachineInfoDto> StateHistory { get; set; }

        public string TransactionId { get; set; }

        public string UserId { get; set; }

        public string Crn { get; set; }

        public int EntryPoint { get; set; }

        public bool UseSimplifiedQuestionFlow { get; set; }
    }
}
