/*
 * Bootstraps the Xamarin.Forms application. The constructor registers either mock or live REST
 * clients plus shared services in the MvvmCross container, depending on
 * RemoteServiceSettings.UseMockedService. It then starts App Center analytics and crash reporting,
 * hooks push-token and connectivity events, and on iOS picks the first page. Lifecycle overrides
 * drive a lock flow through the static ApplicationContext: OnSleep stamps a sleep time, and Resume
 * either clears it or sets PinRequired and navigates to the PIN page. The static Current instance
 * gives other code a route to the app, its settings and its lazily resolved navigation and
 * notification services.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using Zalnetra.Mobile.Common.PushNotification;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.APIClientManager;
using Zalnetra.Mobile.Common.RestAPI.APIClients;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.RestAPI.Mocks;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages;
using Zalnetra.Mobile.Services;
using Zalnetra.Mobile.Services.BrandingService;
using Zalnetra.Mobile.Services.PNService;
using Zalnetra.Mobile.Services.UnavailableService;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Globalization = System.Globalization;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;

namespace Zalnetra.Mobile
{
    public partial class App : Xamarin.Forms.Application
    {


        #region EventHandlers
        /// <summary>
        /// Backing delegate for OnResumeEvent. The accessors keep at most one subscriber, because
        /// adding a handler first discards whichever one was attached before.
        /// </summary>
        private EventHandler _onResumeEvent;
        public event EventHandler OnResumeEvent
        {
            add
            {
                _onResumeEvent = null;
                _onResumeEvent += value;
            }
            // Any removal leaves the delegate null, even if the handler passed in is not the one
            // currently attached.
            remove
            {
                _onResumeEvent -= value;
                _onResumeEvent = null;
            }
        }

        /// <summary>
        /// Same single-subscriber rule as OnResumeEvent: a new handler replaces the old one, and
        /// any removal leaves no handler.
        /// </summary>
        private EventHandler _onSleepEvent;
        public event EventHandler OnSleepEvent
        {
            add
            {
                _onSleepEvent = null;
                _onSleepEvent += value;
            }
            remove
            {
                _onSleepEvent -= value;
                _onSleepEvent = null;
            }
        }


        #endregion

        /// <summary>
        /// Static handle on the running instance, assigned once in the constructor.
        /// </summary>
        public static App Current;
        public CustomerGlobalSettings CustomerGlobalSettings;
        /// <summary>
        /// False from OnSleep until Resume runs; Resume sets it back before doing its lock check.
        /// </summary>
        public bool IsForeground = true;

        public App()
        {
            CustomerGlobalSettings = new CustomerGlobalSettings();
            // In the mock branch, some clients are registered as ready instances or factories and
            // others for lazy construction. Either way, each interface resolves to one shared
            // instance.
            if (RemoteServiceSettings.UseMockedService)
            {
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IConfigurationClient, MockConfigurationClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICamera, MockCamera>();
                Mvx.IoCProvider.RegisterSingleton<IAccessTokenManager>(new MockAccessTokenManager());
                Mvx.IoCProvider.RegisterSingleton<ISecurityClient>(() => { return new MockSecurityClient(); });
                Mvx.IoCProvider.RegisterSingleton<ICommunicationClient>(() => { return new MockCommunicationClient(); });
                Mvx.IoCProvider.RegisterSingleton<IPolicyClient>(() => { return new MockPolicyClient(); });
                Mvx.IoCProvider.RegisterSingleton<IProductClient>(() => { return new MockProductClient(); });
                Mvx.IoCProvider.RegisterSingleton<ICashBenefitClient>(() => { return new MockCashBenefitClient(); });
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUploadClient, MockUploadClient>();
            }
            else
            {
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICamera, FormsCamera>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccessTokenManager, MockAccessTokenManager>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISecurityClient, SecurityClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommunicationClient, CommunicationClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IConfigurationClient, ConfigurationClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPolicyClient, PolicyClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IProductClient, ProductClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICashBenefitClient, CashBenefitClient>();
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUploadClient, UploadClient>();
            }

            // These registrations apply in both mock and live modes.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxCommandHelper, MvxStrongCommandHelper>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUnavailableService, UnavailableService>();

            // The factory reads App.Current.Resources, so Current (assigned further down) must be
            // set by the time IBrandingService is first resolved.
            Mvx.IoCProvider.RegisterSingleton<IBrandingService>(() => { return new BrandingService(App.Current.Resources.MergedDictionaries); });

            Mvx.IoCProvider.RegisterSingleton<IPNNavService>(() => { return new PNNavService(CrossPushNotification.Current); });

            Microsoft.AppCenter.AppCenter.Start("android={android-app-secret};" +
                "ios={ios-app-secret}",
                typeof(Analytics), typeof(Crashes));

            RegisterPushNotification();
            // Current is set before InitializeComponent, event hookup and page selection, so
            // anything they trigger can already reach App.Current.
            Current = this;
            PlatformSpecificAppSettings();
            InitializeComponent();
            RegisterEventHandlers();
            // Only on iOS does the constructor build MainPage; on other platforms it leaves
            // MainPage unset.
            if (Device.RuntimePlatform == Device.iOS)
            {
                InitializeNavigation();
            }
            InitializeLogging();
        }

        public Type CurrentPageModelType { get; set; }

        private IMvxNavigationService _MvxNavigationService;
        /// <summary>
        /// Resolved on first access and cached, so IMvxNavigationService must already be registered
        /// in the container when this is first read.
        /// </summary>
        public IMvxNavigationService MvxNavigationService
        {
            get
            {
                if(_MvxNavigationService == null)
                {
                    _MvxNavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                }
                return _MvxNavigationService;
            }
        }

        private INotificationService _notificationService;
        /// <summary>
        /// Same resolve-once-and-cache pattern as MvxNavigationService.
        /// </summary>
        public INotificationService NotificationService
        {
            get
            {
                if (_notificationService == null)
                {
                    _notificationService = Mvx.IoCProvider.Resolve<INotificationService>();
                }
                return _notificationService;
            }
        }

        /// <summary>
        /// Runs the first-run wipe before the missing-PIN check. Each check resets, clears and
        /// saves ApplicationContext on its own, so a first run with no PIN stored wipes the context
        /// twice.
        /// </summary>
        public void HandleDataReset()
        {
            ResetOldDataIfFirstRun();
            ResetDataIfNoPin();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
            // Subscribers are invoked before IsForeground turns false, so during the callback the
            // app still reads as foreground.
            _onSleepEvent?.Invoke(this, null);
            IsForeground = false;
            // The sleep time is stamped only when a logged-in user is on a page other than login,
            // PIN or temporary-password. Otherwise any earlier stored value is left as it was.
            if (!IsLoginOrPinPage())
            {
                ApplicationContext.SleepTime = DateTime.UtcNow;
            }
        }

        protected override async void OnResume()
        {
            // The resume event fires before the awaited lock check, so subscribers run even when a
            // navigation to the PIN page follows.
            _onResumeEvent?.Invoke(this, null);
            await Resume();
        }

        private async Task Resume()
        {
            IsForeground = true;
            // When the app is not on a login or PIN screen and the status is not Ok, a PIN is
            // demanded; when it is Ok, the stored sleep time is cleared.
            if (!IsLoginOrPinPage())
            {
                if (ApplicationStatusCalculator.Calculate() == ApplicationStatus.Ok)
                {
                    ApplicationContext.SleepTime = null;
                }
                else
                {
                    ApplicationContext.PinRequired = true;
                    await MvxNavigationService.Navigate<PinPageModel>();
                }
            }
            else if (MainPage.Navigation.NavigationStack.LastOrDefault() is ChangeTemporaryPasswordPage)
            {
                // Reached only when IsLoginOrPinPage returned true: a temporary-password page left
                // on top across a sleep is replaced by the login page.
                await MvxNavigationService.Navigate<LoginPageModel>();
            }
        }

        protected async void OnConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // Only a loss of connectivity navigates, passing ErrorType.Offline to the error page
            // model; a reconnect event does nothing here.
            if (!e.IsConnected)
            {
                await MvxNavigationService.Navigate<ErrorPageModel, ErrorType>(ErrorType.Offline);
            }
        }

        #region Private functions

        private void InitializeLogging()
        {
            var log = Mvx.IoCProvider.Resolve<IMvxLog>();
            log.Info("Application startup");
        }

        private void ResetOldDataIfFirstRun()
        {
            // IApplicationService must be registered before HandleDataReset runs. The wipe goes
            // reset, clear, then save, so the emptied context is what gets persisted.
            var appService = Mvx.IoCProvider.Resolve<IApplicationService>();
            if (appService.IsFirstRun())
            {
                ApplicationContext.ResetContext();
                ApplicationContext.Clear();
                ApplicationContext.SaveContext();
            }
        }

        private void ResetDataIfNoPin()
        {
            // A null or empty stored PIN triggers the same reset, clear and save sequence as a
            // first run.
            if(string.IsNullOrEmpty(ApplicationContext.Pin))
            {
                ApplicationContext.ResetContext();
                ApplicationContext.Clear();
                ApplicationContext.SaveContext();
            }
        }

        private void ResetData()
        {
            ApplicationContext.ResetContext();
            ApplicationContext.Clear();
            ApplicationContext.SaveContext();
        }

        private void RegisterEventHandlers()
        {
            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
        }

        private void PlatformSpecificAppSettings()
        {
            // Android-only setting: the window resizes when the soft keyboard opens.
            On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// A logged-out user counts as being on a login page whatever the stack holds; otherwise
        /// only the top page is checked. For example, logged in with PinPage on top gives true, and
        /// logged in with any other page on top gives false.
        /// </summary>
        private bool IsLoginOrPinPage()
        {
            // MainPage must be set before this runs. LastOrDefault yields null on an empty stack,
            // which gives false for a logged-in user.
            var lastPageInStackPage = MainPage.Navigation.NavigationStack.LastOrDefault();

            if (!ApplicationContext.IsUserLoggedIn)
                return true;

            if (lastPageInStackPage is PinPage ||
                lastPageInStackPage is ChangeTemporaryPasswordPage ||
                lastPageInStackPage is LoginPage)
                return true;

            return false;
        }

        public void InitializeNavigation()
        {
            var page = GetCurrentPage();
            SetMainPage(page);
        }

        void SetMainPage(ContentPage page)
        {
            MainPage = new NavigationPage(page);
        }

        /// <summary>
        /// Precedence: a blocked app gets the error page; otherwise a logged-in user gets the PIN
        /// page with PinRequired set; otherwise the login page. CurrentPageModelType records the
        /// model type matching the page returned.
        /// </summary>
        private ContentPage GetCurrentPage()
        {
            if (ApplicationContext.IsAppBlocked())
            {
                // The message is set on the resolved ErrorPageModel before the page is created,
                // because the page is constructed directly here rather than reached through
                // navigation.
                Mvx.IoCProvider.Resolve<ErrorPageModel>().MessagesSource = new string[] { "Your application has been locked for 10 minutes!" };
                CurrentPageModelType = typeof(ErrorPageModel);

                return new ErrorPage();
            }

            if (ApplicationContext.IsUserLoggedIn)
            {
                ApplicationContext.PinRequired = true;
                CurrentPageModelType = typeof(PinPageModel);

                return new PinPage();
            }

            CurrentPageModelType = typeof(LoginPageModel);

            return new LoginPage();
        }

        #endregion

        #region Push Notification

        void RegisterPushNotification()
        {
            CrossPushNotification.Current.OnTokenRefresh += OnTokenRefresh;
        }

        void UnRegisterPushNotification()
        {
            CrossPushNotification.Current.OnTokenRefresh -= OnTokenRefresh;
        }

        void OnTokenRefresh(object source, PushNotificationTokenEventArgs e)
        {
            string appToken = e.Token;
            string currentToken = ApplicationContext.PushAppToken;

            // The token is persisted only when none is stored or it differs from the stored one.
            // For example, stored "abc" with new "abc" writes nothing, while stored "abc" with new
            // "xyz" saves "xyz".
            if (string.IsNullOrEmpty(currentToken) || !currentToken.Equals(appToken))
            {
                ApplicationContext.PushAppToken = appToken;
                ApplicationContext.SaveContext();
            }
        }

        #endregion

        private Page CurrentPage()
        {
            var nav = MainPage;
            return nav?.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
