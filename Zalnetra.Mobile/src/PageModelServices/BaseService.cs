/*
 * Gives page-model services a shared logger and navigation service, and one handler for failed
 * service calls. Subclasses pass their dependencies to the constructor and hand a failed
 * ServiceStatusMessage to ValidateFailedServiceRequest. That method takes one of three paths: send
 * the user to the login page for authorization failures, only log a cancelled task while the app
 * is in the background, or show a generic error alert.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Tools;
using System;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModelServices
{
    public abstract class BaseService
    {
        public BaseService(IMvxLog logger, IMvxNavigationService mvxNavigationService)
        {
            Logger = logger;
            MvxNavigationService = mvxNavigationService;
        }
        protected virtual IMvxLog Logger { get; }
        protected virtual IMvxNavigationService MvxNavigationService { get; }

        protected virtual async Task ValidateFailedServiceRequest(ServiceStatusMessage failedRequest)
        {
            // The login path is taken when the raised exception is an AuthenticationException or
            // TokenExpiredException, when the status code is the string "401", or when the
            // response message contains "unauthorised" in any casing, e.g. "Request Unauthorised".
            // A null failedRequest fails both tests and gets the generic alert.
            if (failedRequest != null && ((failedRequest.HasException && (failedRequest.RaisedException is AuthenticationException || (failedRequest.RaisedException is TokenExpiredException))) || failedRequest.StatusCode == "401" || (failedRequest.ResponseMessage != null && failedRequest.ResponseMessage.ToLower().Contains("unauthorised"))))
            {
                Logger.Warn("Service request was not authorised redirecting user to login");
                await MvxNavigationService.Navigate<LoginPageModel>();
                // The alert is raised only after navigation to the login page has completed.
                AlertHelper.ErrorDisplayAlert("Your login details have expired since you last logged in. Please enter your username and password to login", AlertType.Error);
            }
            else if (failedRequest != null && (failedRequest.HasException && failedRequest.RaisedException is TaskCanceledException && !App.Current.IsForeground))
            {
                // A cancelled task while the app is not in the foreground is only logged. The same
                // cancellation in the foreground falls through to the generic alert.
                Logger.Warn(failedRequest.RaisedException.Message);
            }
            else
            {
                // Reached for a null failedRequest and for every failure not matched above.
                AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
            }
        }
    }
}
