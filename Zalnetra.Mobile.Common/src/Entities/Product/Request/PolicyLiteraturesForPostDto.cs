/*
 * Reuses ContractSpecificRequest unchanged, so it carries only a ContractId.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Requests;

namespace Zalnetra.Mobile.Common.Entities.Product.Request
{
    public class PolicyLiteraturesForPostDto : ContractSpecificRequest
    {
    }
}
