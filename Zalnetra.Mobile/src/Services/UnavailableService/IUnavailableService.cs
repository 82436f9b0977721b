/*
 * Reports whether the service is available and asynchronously fetches a SessionConfigModel. The
 * fetch takes the navigation service and an onUnavailablePage flag that defaults to false.
 */
using Zalnetra.Mobile.Common.Entities.Configuration;
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Services.UnavailableService
{
    public interface IUnavailableService
    {
        bool IsAvailableService { get; }

        Task<SessionConfigModel> GetSessionConfigAsync(IMvxNavigationService mvxNavigationService,
                                                       bool onUnavailablePage = false);
    }
}
