/*
 * Answer whose Value is a list of DateIntervalValueDto ranges, hiding the base Value.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System.Collections.Generic;

    public class AnswerWithDateIntervalsValueDto : AnswerBase
    {
        public IList<DateIntervalValueDto> Value { get; set; }
    }
}
