/*
 * Fetches a fresh session configuration and checks its Environment value to decide whether the
 * service is usable. The answer is stored in IsAvailableService, and the user is sent to an error
 * page when the service is not usable.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.RestAPI;
using APIClientManager = Zalnetra.Mobile.Common.RestAPI.APIClientManager;
using Zalnetra.Mobile.PageModels;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Services.UnavailableService
{
    public class UnavailableService : IUnavailableService
    {
        public async Task<SessionConfigModel> GetSessionConfigAsync(IMvxNavigationService mvxNavigationService, bool onUnavailablePage = false)
        {
            // Remove the old values.
            APIClientManager.SessionConfiguration.ClearSessionConfig();

            // Get the session configuration from the server.
            SessionConfigModel config = null;

            // Any failure of the fetch is swallowed and leaves config null; in that case
            // IsAvailableService keeps its previous value and null is returned.
            try
            {
                config = await APIClientManager.SessionConfiguration.GetSessionConfigAsync();
            }
            catch { }

            if (config != null)
            {
                // If we are not in normal operation mode.
                if (config.Environment == DEPLOYMENT || config.Environment == OBSOLETE_VERSION)
                {
                    // The flag is set before the early return, so callers already on the
                    // unavailable page still see false.
                    IsAvailableService = false;

                    // Stay here.
                    if (onUnavailablePage)
                        return config;

                    switch (config.Environment)
                    {
                        case DEPLOYMENT:
                            // Go to the Deployment Page.
                            await mvxNavigationService.Navigate<ErrorPageModel, ErrorType>(ErrorType.Deployment);
                            break;

                        case OBSOLETE_VERSION:
                            // Go to the Obsolete Version Page.
                            await mvxNavigationService.Navigate<ErrorPageModel, ErrorType>(ErrorType.ObsoleteVersion);
                            break;
                    }
                }
                else IsAvailableService = true;
            }

            // The config is returned in every branch, including after navigation; any Environment
            // other than the two constants marks the service available.
            return config;
        }

        public bool IsAvailableService { get; private set; }

        // constants
        public const string DEPLOYMENT = "Deployment";

        public const string OBSOLETE_VERSION = "Obsolete";

    }
}
