/*
 * Passes the list of members to choose from and whether navigation started from home.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using System.Collections.Generic;

namespace Zalnetra.Mobile.PageModelParameters
{
    public class SelectMemberParameter
    {
        public bool NavigateFromHome { get; set; }
        public List<CustomerDto> Members { get; set; }
    }
}
