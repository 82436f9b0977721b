/*
 * A date range whose start and end are each nullable, with a separate flag marking either end as
 * unknown.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System;

    public class DateIntervalValueDto
    {
        public bool IsStartDateUnknown { get; set; }

        public bool IsEndDateUnknown { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
