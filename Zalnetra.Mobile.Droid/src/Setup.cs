/*
 * Android setup for the MvvmCross Forms app. InitializeFirstChance runs the base step, then loads
 * App.config through PortableStream if no settings are loaded yet. It sets the mock-service flag
 * from UseMockedService and registers each platform service as a lazy singleton. It then resolves
 * the log manager and starts push notifications. Because registration is lazy, no service object
 * is built here except the log manager.
 */
using Android.App;
using MvvmCross;
using MvvmCross.Forms.Platforms.Android.Core;
using PCLAppConfig;
using PCLAppConfig.FileSystemStream;
using Zalnetra.Mobile.Common.BuildService;
using Zalnetra.Mobile.Common.BusyManager;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using Zalnetra.Mobile.Common.Logger;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.SecureSettings;
using Zalnetra.Mobile.Common.Tools;
using Zalnetra.Mobile.Droid.Native;
using Zalnetra.Mobile.Droid.PushNotification;
using Zalnetra.Mobile.Droid.Services;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.Droid
{
    /// <summary>
    /// Registers the platform services the app resolves, reads the service mode from App.config and
    /// starts logging and push notifications, before the core and Forms applications are made.
    /// </summary>
    public class Setup : MvxFormsAndroidSetup<CoreApp, App>
    {
        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();

            // AppSettings is null until Initialise has run, so a second pass through setup keeps
            // the settings already loaded instead of reading the stream again.
            if (ConfigurationManager.AppSettings == null)
            {
                ConfigurationManager.Initialise(PortableStream.Current);
            }
            // A missing, empty or unreadable value makes TryParse fail, and the flag is false.
            // Only text that bool.TryParse reads as true, such as "True" or "true", turns the
            // mocked service on.
            RemoteServiceSettings.UseMockedService = bool.TryParse(ConfigurationManager.AppSettings["UseMockedService"], out var useMockedService) && useMockedService;

            var ioc = Mvx.IoCProvider;
            // Each registration defers construction until the first Resolve and then hands out
            // that one instance. Constructor parameters, such as the IBuildService that
            // ApplicationServiceDroid takes, are filled from the container at that moment. So the
            // order of these lines does not matter as long as nothing is resolved before the list
            // ends.
            ioc.LazyConstructAndRegisterSingleton<IFileHelper, Common.FileHelper.FileHelper>();
            ioc.LazyConstructAndRegisterSingleton<ILogManager, LogManagerDroid>();
            ioc.LazyConstructAndRegisterSingleton<ISecureSettingsManager, DroidSecureSettingsManager>();
            ioc.LazyConstructAndRegisterSingleton<IIPAddressManager, IPAddressManager>();
            ioc.LazyConstructAndRegisterSingleton<IPushTokenValidator, PushTokenValidator>();
            ioc.LazyConstructAndRegisterSingleton<IBiometricAuthentication, BiometricAuthenticationDroid>();
            ioc.LazyConstructAndRegisterSingleton<ICalculateTextSize, CalculateTextSizeDroid>();
            ioc.LazyConstructAndRegisterSingleton<IImageService, ImageService>();
            ioc.LazyConstructAndRegisterSingleton<IPdfRenderer, PdfRendererDroid>();
            ioc.LazyConstructAndRegisterSingleton<IScreenDetails, ScreenDetailsDroid>();
            ioc.LazyConstructAndRegisterSingleton<IBuildService, BuildServiceDroid>();
            ioc.LazyConstructAndRegisterSingleton<IShare, ShareDroid>();
            ioc.LazyConstructAndRegisterSingleton<IApplicationService, ApplicationServiceDroid>();
            ioc.LazyConstructAndRegisterSingleton<INotificationService, NotificationServiceDroid>();
            ioc.LazyConstructAndRegisterSingleton<IBusyManager, BusyManager>();

            // This resolve builds LogManagerDroid now, after every registration above, so any of
            // these services it asks for is already registered.
            ioc.Resolve<ILogManager>().Initialize("Application setup");

            // The App constructor subscribes to the push service's token refresh, so it must exist first.
            PushNotificationManager.Initialize(Application.Context, null, false);
        }
    }
}
