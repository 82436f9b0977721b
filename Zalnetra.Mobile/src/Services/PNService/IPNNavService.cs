/*
 * Holds nullable contract, customer and policy IDs, a settable target Type, and a navigation event
 * that carries a Type.
 */
using System;

namespace Zalnetra.Mobile.Services.PNService
{
    public interface IPNNavService
    {
        event EventHandler<Type> OnNavigate;

        int? ContractId { get; }

        int? CustomerId { get; }

        int? PolicyId { get; }

        Type NavType { get; set; }
    }
}
