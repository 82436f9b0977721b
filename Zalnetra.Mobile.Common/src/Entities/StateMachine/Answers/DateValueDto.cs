/*
 * A nullable date together with a flag that marks it as unknown.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System;

    public class DateValueDto
    {
        public bool IsUnknown { get; set; }

        public DateTime? Date { get; set; }
    }
}
