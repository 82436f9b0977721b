/*
 * Address search hit: the base address fields plus a list of house numbers as strings.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class AddressSearchResultDto : BaseAddress
    {
        public List<string> HouseNos { get; set; }
    }
}
