/*
 * Response holding only a list of message strings, null unless assigned.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class ImportantInformationDto
    {
        public IList<string> Messages { get; set; }

        public ImportantInformationDto()
        {
        }
    }

}
