/*
 * Practice search that adds a starting postcode and a practice type id to the search text.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class GpPracticeSearchRequest : BaseSearchRequest
    {
        public String PostcodeFrom { get; set; }

        public Int32 PracticeTypeId { get; set; }
    }
}
