/*
 * Combines an ISecurityClient with the logging, navigation and failed-request handling inherited
 * from BaseService. The constructor stores the client and passes the rest to the base.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.PageModelServices
{
    public class SecurityService : BaseService
    {
        private readonly ISecurityClient _securityClient;

        public SecurityService(ISecurityClient securityClient, IMvxLog logger, IMvxNavigationService mvxNavigationService)
            : base(logger, mvxNavigationService)
        {
            _securityClient = securityClient;
        }
    }
}
