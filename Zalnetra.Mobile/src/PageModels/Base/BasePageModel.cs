/*
 * Supplies the shared state, bindings and sign-in routing that the app's page models inherit.
 * NavigateToLandingPage runs a fixed sequence: terms acceptance, PIN, product loading, the fair
 * processing notice check and member selection. Along the way it stores the chosen policy,
 * customer and contract in CustomerGlobalSettings and ApplicationContext, which later pages read.
 * A pending push notification held by the push navigation service steers both product and member
 * choice, and ViewAppeared turns it into a move to the messages page. Failed service calls go
 * through ValidateFailedServiceRequest, which sends unauthorised sessions to login and shows a
 * generic alert otherwise.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.BusyManager;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Enums;
using Zalnetra.Mobile.Common.PushNotification;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.Services.BrandingService;
using Zalnetra.Mobile.Services.PNService;
using Zalnetra.Mobile.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Base
{
    public abstract class BasePageModel : MvxViewModel
    {
        #region Constants
        protected const string ERROR_REQUIRED = "This field is mandatory.";
        protected const string INFO_SUCCESS_UPDATE = "Your details have been updated.";
        #endregion

        #region Locals

        #region Services & Clients
        protected readonly IPolicyClient _policyClient;
        protected readonly IProductClient _productClient;
        protected readonly IBrandingService _brandingService;
        protected readonly IPNNavService _pNNavService;
        #endregion

        #region Fields
        private string _targetEnvironment;
        private string _pageTitle;                    
        /// <summary>
        /// Busy indicator resolved from the container; the constructor subscribes to its
        /// BusyChangedEvent so that changes are relayed as property changes of Busy.
        /// </summary>
        protected IBusyManager _BusyManager;
        protected IMvxLog _Logger;
        protected IMvxNavigationService _MvxNavigationService;
        private bool _deniedAddingNewMenu;
        private string _zalnetraWebsiteVersionNumber;

        #endregion

        #endregion

        #region Properties  
        /// <summary>
        /// Reads and writes ApplicationContext rather than instance state, so a customer set by one
        /// page model is seen by every other page model.
        /// </summary>
        protected int? CustomerId
        {
            get => ApplicationContext.CustomerId;
            set => ApplicationContext.CustomerId = value;
        }

        protected int? ContractId => ApplicationContext.ContractId;

        /// <summary>
        /// Backed by App.Current.CustomerGlobalSettings, so the selected policy is shared across
        /// page models in the same way as CustomerId.
        /// </summary>
        protected int PolicyId
        {
            get => App.Current.CustomerGlobalSettings.PolicyId;
            set => App.Current.CustomerGlobalSettings.PolicyId = value;
        }
        #endregion
        /// <summary>
        /// Head markup that fixes the viewport scale at 1 and sets the page body to a single font
        /// at medium size and weight 400.
        /// </summary>
        protected readonly string _font = @"<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/> <link href=""https://fonts.googleapis.com/css?family=Signika&display=swap"" rel=""stylesheet""> <style type=""text/css"">body {font-family: 'Signika';font-variant: normal;font-style: normal;font-weight: 400;font-size: medium;}</style>";

        /// <summary>
        /// Raised from ViewAppeared after ViewVisible is set, with null sender and null arguments.
        /// </summary>
        public event EventHandler NavStackChecked;

        /// <summary>
        /// Only the navigation service is injected. Every other client and service is resolved from
        /// the MvvmCross IoC container at construction, so all of them must be registered before
        /// any page model is created.
        /// </summary>
        public BasePageModel(IMvxNavigationService mvxNavigationService)
        {
            _Logger = Mvx.IoCProvider.Resolve<IMvxLog>();
            _BusyManager = Mvx.IoCProvider.Resolve<IBusyManager>();
            _BusyManager.BusyChangedEvent += _BusyManager_BusyChangedEvent;
            _policyClient = Mvx.IoCProvider.Resolve<IPolicyClient>();
            _productClient = Mvx.IoCProvider.Resolve<IProductClient>();
            _brandingService = Mvx.IoCProvider.Resolve<IBrandingService>();

            _MvxNavigationService = mvxNavigationService;
            _pNNavService = Mvx.IoCProvider.Resolve<IPNNavService>();
        }

        public bool CancelButtonVisible
        {
            get; set;
        }
        #region New Changes
        public bool ViewVisible { get; set; }
        public virtual bool AllowPushNotificationNavigation { get; set; }

        /// <summary>
        /// Compares in lower case, so "LIVE" gives false. An unset environment gives null, which is
        /// not equal to "live", so it counts as not live.
        /// </summary>
        public bool EnvironmentIsNotLive => TargetEnvironment?.ToLower() != "live";

        /// <summary>
        /// The setter also raises EnvironmentIsNotLive and MessageBackgroundColour, because both
        /// are computed from this value and their bindings would otherwise go stale.
        /// </summary>
        public string TargetEnvironment
        {
            get => _targetEnvironment;
            set
            {
                _targetEnvironment = value;
                RaisePropertyChanged(() => TargetEnvironment);
                RaisePropertyChanged(() => EnvironmentIsNotLive);
                RaisePropertyChanged(() => MessageBackgroundColour);
            }
        }

        /// <summary>
        /// DarkRed for every environment that is not live, including an unset one; transparent only
        /// for live.
        /// </summary>
        public Color MessageBackgroundColour => EnvironmentIsNotLive == true ? Color.DarkRed : Color.Transparent;

        /// <summary>
        /// True when there is more than one product or more than one dependant. For example, one
        /// product with two dependants gives true. Both counts are written by LoadProducts and
        /// LoadDependants.
        /// </summary>
        public bool IsVisibileArrowForChangePlan => App.Current.CustomerGlobalSettings.NumberOfProducts > 1 || App.Current.CustomerGlobalSettings.NumberOfDependants > 1;

        public bool DeveloperToolsVisible { get; set; }
        #endregion
        public List<string> LoadingTextSource
        {
            get => _loadingTextSource;
            set
            {
                _loadingTextSource = value;
                RaisePropertyChanged(() => LoadingTextSource);
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        private bool _isBackArrowVisible = true;
        public bool IsBackArrowVisible
        {
            get => _isBackArrowVisible;
            set
            {
                _isBackArrowVisible = value;
                RaisePropertyChanged(() => IsBackArrowVisible);
            }
        }

        public string BackTextNavBar { get; set; }

        /// <summary>
        /// Sign-in and logout visibility are exact opposites, both based on whether
        /// ApplicationContext holds a user name.
        /// </summary>
        public virtual bool IsSignInVisible => String.IsNullOrEmpty(ApplicationContext.UserName);

        public bool IsLogoutVisible => !String.IsNullOrEmpty(ApplicationContext.UserName);

        /// <summary>
        /// Change PIN needs a stored PIN. Change password needs a user name. Both are hidden while
        /// ApplicationContext.PinRequired is set.
        /// </summary>
        public virtual bool IsChangePinVisible => !String.IsNullOrEmpty(ApplicationContext.Pin) && !ApplicationContext.PinRequired;

        public virtual bool IsChangePasswordVisible => !String.IsNullOrEmpty(ApplicationContext.UserName) && !ApplicationContext.PinRequired;

        /// <summary>
        /// Read straight from the busy manager; views learn of changes through
        /// _BusyManager_BusyChangedEvent.
        /// </summary>
        public virtual bool Busy => _BusyManager.IsBusy;

        public bool DeniedAddingNewMenu
        {
            get => _deniedAddingNewMenu;
            set
            {
                _deniedAddingNewMenu = value;
                RaisePropertyChanged(() => DeniedAddingNewMenu);
            }
        }

        public virtual bool IsTermsOfUseVisible => true;

        public string Name => ApplicationContext.Name;

        /// <summary>
        /// Formats the last login as day/month/two-digit year plus 24-hour time. Returns an empty
        /// string when no login has been recorded.
        /// </summary>
        public string LastLogin
        {
            get
            {
                if (ApplicationContext.LastLogin.HasValue)
                {
                    return string.Format("Last login: {0} at {1}", ApplicationContext.LastLogin.Value.ToString("dd/MM/yy"), ApplicationContext.LastLogin.Value.ToString("HH:mm"));
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Resolves the application service on every read rather than caching the version.
        /// </summary>
        public string VersionNumber
        {
            get
            {
                var versionNumber = Mvx.IoCProvider.Resolve<IApplicationService>().GetApplicationVersion();
                return "v " + versionNumber;
            }
        }

        /// <summary>
        /// The getter always prefixes "Beta " to the stored value, so an unset value yields only
        /// the prefix.
        /// </summary>
        public string ZalnetraWebsiteVersionNumber
        {
            get => $"Beta {_zalnetraWebsiteVersionNumber}";
            set
            {
                _zalnetraWebsiteVersionNumber = value;
                RaisePropertyChanged(() => ZalnetraWebsiteVersionNumber);
            }
        }

        #region Commands

        private ICommand _backCommand;
        private List<string> _loadingTextSource;

        /// <summary>
        /// Built lazily on first read and then reused. Command takes a plain action, so the async
        /// lambda runs fire-and-forget.
        /// </summary>
        public ICommand BackCommand => _backCommand ?? (_backCommand = new Command(async () => await ExecuteBackCommand()));

        #endregion
        /// <summary>
        /// Default back behaviour closes this page model; derived pages override it to do something
        /// else.
        /// </summary>
        protected virtual async Task ExecuteBackCommand()
        {
            await _MvxNavigationService.Close(this);
        }
        /// <summary>
        /// Declared async void, so callers cannot await it and control returns to them at the first
        /// await.
        /// </summary>
        public async void NavigateToErrorPage()
        {            
            await _MvxNavigationService.Navigate<ErrorPageModel, ErrorType>(ErrorType.Error);           
        }
        /// <summary>
        /// Does nothing when the current page model is already ErrorPageModel, which keeps offline
        /// pages from stacking on the error page. Otherwise it waits 500 ms before navigating.
        /// </summary>
        public async void NavigateToOfflinePage()
        {
            if (this.GetType() != typeof(ErrorPageModel))
            {
                await Task.Delay(500);
                await _MvxNavigationService.Navigate<ErrorPageModel, ErrorType>(ErrorType.Offline);
            }
        }
        /// <summary>
        /// Post-sign-in routing. Missing terms acceptance sends the user to the disclaimer, and a
        /// missing PIN sends them to PIN setup. Otherwise products are loaded and either chosen for
        /// the user or offered for selection, after which the fair processing check takes over.
        /// </summary>
        protected async Task NavigateToLandingPage()
        {
            await _BusyManager.SetBusy();
            // Null and false are both treated as not accepted.
            if (ApplicationContext.IsTermsAndConditionsAccepted == null || ApplicationContext.IsTermsAndConditionsAccepted == false)
            {
                await _MvxNavigationService.Navigate<TermsOfUseDisclaimerPageModel>();
            }
            else if (string.IsNullOrWhiteSpace(ApplicationContext.Pin))
            {
                await _MvxNavigationService.Navigate<PinPageModel>();
            }
            else
            {
                // The push token upload runs on the thread pool and is not awaited, so product
                // loading continues alongside it. Its failures are handled entirely inside
                // UploadPushTokenHandle.
                Task.Run(() => UploadPushTokenHandle());

                var loginOptions = await LoadProducts();

                // Null means LoadProducts already reported a failure, and an empty list means the
                // account has no products. Both lead back to login.
                if (loginOptions == null || !loginOptions.Any())
                {
                    await _MvxNavigationService.Navigate<LoginPageModel>();
                    return;
                }

                // A pending notification that names a policy selects that product directly instead
                // of asking the user. If the policy is not among the loaded products, an info
                // alert is shown and no navigation happens.
                if (_pNNavService.NavType != null && _pNNavService.PolicyId != null)
                {
                    var productInfo = loginOptions.FirstOrDefault(x => x.PolicyId == _pNNavService.PolicyId);
                    if (productInfo != null)
                    {
                        PolicyId = productInfo.PolicyId;
                        App.Current.CustomerGlobalSettings.ProductName = productInfo.Name;
                        App.Current.CustomerGlobalSettings.PolicyId = productInfo.PolicyId;
                        App.Current.CustomerGlobalSettings.IsProtocolProduct = productInfo.IsProtocol;
                        _brandingService?.SetBranding(productInfo.CustomBranding, productInfo.IsProtocol);
                        //Check fair processing notice
                        await CheckFairProcessingPolicyAndNavigateToMemberSelection(productInfo.PolicyId, false);
                    }
                    else
                    {
                        AlertHelper.DisplayAlert("Info", "The product data not found.", "OK");
                    }
                }
                else
                {
                    // Several products open plan selection with IsSelectPolicyFromFP set to false.
                    // Exactly one product is chosen automatically. Both automatic paths pass
                    // hasMultipleProducts as false, so a declined notice leads to login rather
                    // than back to a product list.
                    if (loginOptions.Count > 1)
                    {
                        await _MvxNavigationService.Navigate<SelectPlanPageModel, (bool IsSelectPolicyFromFP, List<LoginPolicyDto> Policies)>((false, loginOptions));
                    }
                    else
                    {
                        // Exactly one entry exists here, because an empty or null list returned
                        // earlier.
                        var policy = loginOptions.FirstOrDefault();
                        PolicyId = policy.PolicyId;
                        App.Current.CustomerGlobalSettings.ProductName = policy.Name;
                        App.Current.CustomerGlobalSettings.PolicyId = policy.PolicyId;
                        App.Current.CustomerGlobalSettings.IsProtocolProduct = policy.IsProtocol;
                        _brandingService?.SetBranding(policy.CustomBranding, policy.IsProtocol);
                        //Check fair processing notice
                        await CheckFairProcessingPolicyAndNavigateToMemberSelection(policy.PolicyId, false);
                    }
                }
            }
            await _BusyManager.SetUnBusy();
        }

        /// <summary>
        /// The busy manager may raise its event off the UI thread, so the Busy notification is
        /// posted to the main thread where bindings read it.
        /// </summary>
        private void _BusyManager_BusyChangedEvent(object sender, BusyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                RaisePropertyChanged(() => Busy);
            });
        }

        /// <summary>
        /// Marks busy only around the service call. On success it records the product count used by
        /// IsVisibileArrowForChangePlan. On failure or exception it reports the problem and returns
        /// null, which callers treat as already handled.
        /// </summary>
        protected async Task<List<LoginPolicyDto>> LoadProducts()
        {
            try
            {
                await _BusyManager.SetBusy();
                ServiceStatusMessage<List<LoginPolicyDto>> response = await _policyClient.LoadLoginPolicies();
                await _BusyManager.SetUnBusy();
                if (response.DidSucceed)
                {
                    App.Current.CustomerGlobalSettings.NumberOfProducts = response.Entity.Count;
                    return response.Entity;
                }
                else
                {
                    _Logger.Error("Error calling LoadProducts:{Message}", response.ResponseMessage);
                    await ValidateFailedServiceRequest(response);
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Error calling LoadProducts:{Message}", ex);
                AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
            }
            return null;
        }

        /// <summary>
        /// Follows the same pattern as LoadProducts for the customers of one policy, recording
        /// NumberOfDependants on success and returning null after any failure.
        /// </summary>
        protected async Task<List<CustomerDto>> LoadDependants(int policyId)
        {
            try
            {
                await _BusyManager.SetBusy();
                ServiceStatusMessage<List<CustomerDto>> response = await _policyClient.LoadLoginCustomers(policyId);
                await _BusyManager.SetUnBusy();
                if (response.DidSucceed)
                {
                    var customers = response.Entity;
                    App.Current.CustomerGlobalSettings.NumberOfDependants = customers.Count;
                    return response.Entity;
                }
                else
                {
                    _Logger.Error("Error calling LoadDependants:{Message}", response.ResponseMessage);
                    await ValidateFailedServiceRequest(response);
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Error calling LoadDependants:{Message}", ex);
                AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
            }
            return null;
        }

        #region Fair Processing Policies

        /// <summary>
        /// Loads the dependants once the notice for this policy is accepted, then picks a member.
        /// When the notice is not accepted, hasMultipleProducts decides between closing this page
        /// and going to login.
        /// </summary>
        protected async Task CheckFairProcessingPolicyAndNavigateToMemberSelection(int policyId, bool hasMultipleProducts)
        {
            bool hasAccepted = await HasAcceptedFairProcessingPolicyForProduct(policyId);
            if (hasAccepted)
            {
                // Busy is cleared straight after loading, because the member-selection and alert
                // branches below all leave this page or stop.
                var dependents = await LoadDependants(policyId);
                await _BusyManager.SetUnBusy();
                // Null covers a failed load that was already reported; an empty list gets the
                // generic error alert instead.
                if (dependents != null && dependents.Any())
                {
                    #region Push Notification
                    // A notification that carries both contract and customer ids selects that
                    // member and opens the tabbed menu. If no dependant matches, an info alert is
                    // shown.
                    if (_pNNavService.NavType != null &&
                        _pNNavService.ContractId != null &&
                        _pNNavService.CustomerId != null)
                    {
                        var memberInfo = dependents.FirstOrDefault(x => x.ContractId == _pNNavService.ContractId && x.CustomerId == _pNNavService.CustomerId);
                        if (memberInfo != null)
                        {                            
                            ApplicationContext.CustomerId = memberInfo.CustomerId;
                            ApplicationContext.ContractId = memberInfo.ContractId;
                            await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
                        }
                        else
                        {
                            AlertHelper.DisplayAlert("Info", "The member data not found.", "OK");
                        }
                    }
                    else
                    {
                        #endregion
                        // Several dependants open member selection. A single dependant becomes the
                        // current customer and contract, and the tabbed menu opens.
                        if (dependents.Count > 1)
                        {
                            await _MvxNavigationService.Navigate<SelectMemberPageModel, SelectMemberParameter>(new SelectMemberParameter { Members = dependents });
                        }
                        else
                        {
                            var onlyMember = dependents.FirstOrDefault();                            
                            ApplicationContext.CustomerId = onlyMember.CustomerId;
                            ApplicationContext.ContractId = onlyMember.ContractId;
                            await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
                        }
                    }
                }
                else
                {
                    AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
                }
            }
            else if (hasMultipleProducts)
            {
                //Go back to the Choose product options - Close the current page
                await _MvxNavigationService.Close(this);
            }
            else
            {
                // A declined notice on a single-product path returns the user to login.
                await _MvxNavigationService.Navigate<LoginPageModel>();
            }
        }

        /// <summary>
        /// A successful response whose status code contains "204" means there is no notice to
        /// accept. Any other success carries a notice, which is shown on its own page, and the bool
        /// that page returns becomes the answer.
        /// </summary>
        private async Task<bool> HasAcceptedFairProcessingPolicyForProduct(int productId)
        {
            bool accepted = false;

            ServiceStatusMessage<FairProcessingNoticeDto> apiReturn = await _policyClient.LoadFairProcessingNotice(productId);
            await _BusyManager.SetUnBusy();
            if (apiReturn.DidSucceed)
            {
                if (apiReturn.StatusCode.Contains("204"))
                {
                    accepted = true;
                }
                else
                {
                    var param = new FairProcessingNoticePageModelParameters
                    {
                        FairProcessingPolicyId = apiReturn.Entity.FairProcessingNoticeId,
                        Text = apiReturn.Entity.Text
                    };

                    accepted = await _MvxNavigationService.Navigate<FairProcessingNoticePageModel, FairProcessingNoticePageModelParameters, bool>(param);
                }
            }
            else
            {
                // On failure the error page is opened without awaiting it, and false is returned,
                // so the caller still takes its not-accepted branch.
                _Logger.Error("Error calling FairProcessingNotice:{Message} for policy ID:{ID}", apiReturn.ResponseMessage, productId);
                NavigateToErrorPage();
            }
            return accepted;
        }

        #endregion

        /// <summary>
        /// The tasks are already running when passed in; this only waits for all of them while
        /// busy. A null or empty array returns at once without toggling busy.
        /// </summary>
        protected async Task InvokeArrayTasks(params Task[] tasks)
        {
            if (tasks == null || tasks.Any() == false)
            {
                return;
            }
            await _BusyManager.SetBusy();
            await Task.WhenAll(tasks);
            await _BusyManager.SetUnBusy();
        }

        /// <summary>
        /// Maps each verification mode to a fixed entry id; for example, BirthDate gives 4. Any
        /// mode not listed gives -1.
        /// </summary>
        protected int GetWebsiteRegistrationEntryId(VereficationModeEnum mode)
        {
            int websiteRegistrationEntryId = -1;
            switch (mode)
            {
                case VereficationModeEnum.MobileNumber:
                    websiteRegistrationEntryId = 3;
                    break;
                case VereficationModeEnum.BirthDate:
                    websiteRegistrationEntryId = 4;
                    break;
                case VereficationModeEnum.PostCode:
                    websiteRegistrationEntryId = 5;
                    break;
                case VereficationModeEnum.MembershipNumber:
                    websiteRegistrationEntryId = 6;
                    break;
            }
            return websiteRegistrationEntryId;
        }

        /// <summary>
        /// Skips null and empty entries but keeps whitespace-only ones. For example, separator ", "
        /// with "a", null, "" and "b" gives "a, b".
        /// </summary>
        protected string JoinText(string separator, params string[] lines)
        {
            var group = new List<string>();
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    group.Add(line);
                }
            }

            return string.Join(separator, group.ToArray());
        }

        /// <summary>
        /// Sorts a failed response into one of three outcomes: an expired or unauthorised session,
        /// a cancellation while the app is in the background, or a generic error alert.
        /// </summary>
        protected virtual async Task ValidateFailedServiceRequest(ServiceStatusMessage failedRequest)
        {
            if (failedRequest != null)
            {
                // Counts as unauthorised when the exception is AuthenticationException or
                // TokenExpiredException, when the status code is "401", or when the message
                // contains "unauthorised" in any letter case. Login is then opened and an
                // explanatory alert shown.
                if ((failedRequest.HasException && (failedRequest.RaisedException is AuthenticationException || failedRequest.RaisedException is TokenExpiredException)) ||
                    (failedRequest.StatusCode == "401" || (failedRequest.ResponseMessage != null && failedRequest.ResponseMessage.ToLower().Contains("unauthorised"))))
                {
                    _Logger.Warn("Service request was not authorised redirecting user to login");
                    await _MvxNavigationService.Navigate<LoginPageModel>();
                    AlertHelper.ErrorDisplayAlert("Your login details have expired since you last logged in. Please enter your username and password to login", AlertType.Error);
                    return;
                }
            }
            // A cancelled request while the app is not in the foreground is only logged as a
            // warning, without an alert. A null request falls through to the generic alert.
            if (failedRequest != null && failedRequest.HasException && failedRequest.RaisedException is TaskCanceledException && App.Current.IsForeground == false)
            {
                _Logger.Warn(failedRequest.RaisedException.Message);
            }
            else
            {
                AlertHelper.ErrorDisplayAlert("We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue", AlertType.Error);
            }
        }

        /// <summary>
        /// Registers this device's push handle with the security service. Any failure is recorded
        /// to analytics and the log, followed by an unregister and re-register with the push
        /// plugin.
        /// </summary>
        private async Task UploadPushTokenHandle()
        {
            try
            {
                var securityClient = Mvx.IoCProvider.Resolve<ISecurityClient>();
                // Falls back to the push plugin's current token when none is stored, and keeps it
                // in ApplicationContext.
                if (string.IsNullOrWhiteSpace(ApplicationContext.PushAppToken))
                {
                    ApplicationContext.PushAppToken = CrossPushNotification.Current.Token;
                }
                var token = ApplicationContext.PushAppToken;

                await ValidatePushToken(token, Device.RuntimePlatform == "iOS" ? DevicePlatform.iOS : DevicePlatform.Android);

                // Reads the stored token again, so the request carries whatever value
                // ApplicationContext holds after validation.
                token = ApplicationContext.PushAppToken;

                UploadPushNotificationRequest request = new UploadPushNotificationRequest()
                {
                    Handle = token,
                    Platform = GetPlatformNameForPN(DeviceInfo.Platform),
                };
                // Only a response that carries an exception reaches the catch block below.
                var apiReturn = await securityClient.UploadPushNotificationToken(request);
                if (apiReturn.HasException)
                {
                    throw apiReturn.RaisedException;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Notification registration failed!", new Dictionary<string, string> {
                    {"Token", ApplicationContext.PushAppToken },
                    { "Platform", DeviceInfo.Platform.ToString() },
                    { "VersionString",DeviceInfo.VersionString },
                    { "Exception", ex.Message } });

                _Logger.ErrorException("Upload of push registration token failed", ex);
                CrossPushNotification.Current.UnregisterForPushNotifications();
                CrossPushNotification.Current.RegisterForPushNotifications();
            }
        }

        /// <summary>
        /// Android maps to "fcm" and iOS to "apns"; any other platform is sent under its own name.
        /// </summary>
        private string GetPlatformNameForPN(DevicePlatform platform)
        {
            if (platform == DevicePlatform.Android)
            {
                return "fcm";
            }
            else if (platform == DevicePlatform.iOS)
            {
                return "apns";
            }
            return platform.ToString();
        }

        #region New Changes - Service Methods
        /// <summary>
        /// When offline it goes to the offline page and returns, skipping ViewVisible,
        /// NavStackChecked and notification handling. When push navigation is allowed, a pending
        /// notification is handled now, and on iOS later notifications are picked up through
        /// OnNavigate while the page stays visible.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                NavigateToOfflinePage();
                return;
            }
            ViewVisible = true;
            NavStackChecked?.Invoke(null, null);
            if (AllowPushNotificationNavigation == true)
            {
                OnOpenedNotification();
                if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    _pNNavService.OnNavigate += _pNNavService_OnNavigate;
                }
            }
        }

        /// <summary>
        /// Subscribed only on iOS, in ViewAppeared, and removed in ViewDisappeared.
        /// AllowPushNotificationNavigation is checked again because it may have changed since the
        /// page appeared.
        /// </summary>
        private void _pNNavService_OnNavigate(object sender, Type e)
        {
            if (AllowPushNotificationNavigation == true)
            {
                OnOpenedNotification();
            }
        }

        /// <summary>
        /// Clears NavType before navigating, so the notification is handled once and
        /// NavigateToLandingPage no longer treats it as pending. The ids are copied into the
        /// parameter first.
        /// </summary>
        private void OnOpenedNotification()
        {
            if (_pNNavService.NavType != null)
            {
                var messageParam = new MessagesParameter
                {
                    ContractId = _pNNavService.ContractId,
                    CustomerId = _pNNavService.CustomerId,
                    PolicyId = _pNNavService.PolicyId
                };
                _pNNavService.NavType = null;
                if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    this.NavigateIOSTo(messageParam);
                }
                else
                {
                    this.NavigateAndroidTo(messageParam);
                }
            }
        }

        /// <summary>
        /// Without a registered IPushTokenValidator, the token passes unchecked. A rejected token
        /// triggers a re-registration. A platform mismatch throws from ValidatePlatform instead of
        /// returning false, so the exception reaches the catch in UploadPushTokenHandle.
        /// </summary>
        private async Task ValidatePushToken(string token, DevicePlatform platform)
        {
            bool success = true;

            if (Mvx.IoCProvider.TryResolve<IPushTokenValidator>(out var validator))
            {
                success = await validator.Validate(token);
                if (success)
                {
                    success = await ValidatePlatform(validator, platform);
                }
            }

            if (!success)
            {
                CrossPushNotification.Current.UnregisterForPushNotifications();
                CrossPushNotification.Current.RegisterForPushNotifications();
            }
        }

        /// <summary>
        /// Returns true only on a match; a mismatch throws, with a message naming both platforms.
        /// </summary>
        private async Task<bool> ValidatePlatform(IPushTokenValidator validator, DevicePlatform platform)
        {
            var match = await validator.ValidatePlatform(platform.ToString());
            if (!match)
            {
                throw new Exception($"Platform validation failed. Package reports platform as {platform} when validator was expecting {validator.Platform}");
            }

            return match;
        }

        /// <summary>
        /// Declared async void, so OnOpenedNotification returns before navigation completes.
        /// </summary>
        private async void NavigateIOSTo(MessagesParameter param)
        {
            await _MvxNavigationService.Navigate<MessagesPageModel, MessagesParameter>(param);
        }

        /// <summary>
        /// Starts the navigation on the thread pool and does not wait for it.
        /// </summary>
        private void NavigateAndroidTo(MessagesParameter param)
        {
            Task.Factory.StartNew(async () =>
            {
                await _MvxNavigationService.Navigate<MessagesPageModel, MessagesParameter>(param);
            });
        }

        #endregion
        /// <summary>
        /// Clears the busy state before the view shows, without awaiting it.
        /// </summary>
        public override void ViewAppearing()
        {
            _BusyManager.SetUnBusy();
            base.ViewAppearing();
        }
        /// <summary>
        /// Removes the iOS OnNavigate subscription added in ViewAppeared, so a hidden page does not
        /// react to notifications.
        /// </summary>
        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            ViewVisible = false;
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                _pNNavService.OnNavigate -= _pNNavService_OnNavigate;
            }
        }
    }
}
