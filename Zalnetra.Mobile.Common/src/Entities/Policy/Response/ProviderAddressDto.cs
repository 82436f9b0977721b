/*
 * Adds nothing to BaseAddress; it names the address type for providers.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ProviderAddressDto : BaseAddress
    {
    }
}
