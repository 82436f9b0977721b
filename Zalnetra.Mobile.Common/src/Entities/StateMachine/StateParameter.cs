/*
 * A parameter made of a StateParameterType tag and a string value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine
{
    using Zalnetra.Mobile.Common.Enums;

    public class StateParameter
    {
        public StateParameterType Type { get; set; }

        public string Value { get; set; }
    }
}
