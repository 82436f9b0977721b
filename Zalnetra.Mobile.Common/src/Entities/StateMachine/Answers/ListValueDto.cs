/*
 * List answer holding nested AnswerBase values and an unknown flag.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System.Collections.Generic;

    public class ListValueDto
    {
        public IList<AnswerBase> Values { get; set; }

        public bool Unknown { get; set; }
    }
}
