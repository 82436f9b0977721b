/*
 * Policy at login: an id, a name, an IsProtocol flag and its CustomBrandingDto.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class LoginPolicyDto : BasePolicyDto
    {
        public string Name { get; set; }
 
        public bool IsProtocol { get; set; }

        public CustomBrandingDto CustomBranding { get; set; }
    }
}
