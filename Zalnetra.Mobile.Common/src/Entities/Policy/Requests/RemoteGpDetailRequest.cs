/*
 * Uses BaseContractDto unchanged; the type name alone distinguishes it.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class RemoteGpDetailRequest : BaseContractDto
    {
    }
}
