// Stands in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init installs a headless
// Forms platform (platform services, main-thread queue, ticker, device info, system resources,
// dialogs handed to the device) in place of the Android one.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Zalnetra.Stubs;

namespace Xamarin.Forms
{
    /// <summary>
    /// Starts Xamarin.Forms on the (headless) device.
    /// </summary>
    public static class Forms
    {
        /// <summary>
        /// The context passed to the last <see cref="Init"/>.
        /// </summary>
        public static Context Context { get; private set; }

        /// <summary>
        /// Whether <see cref="Init"/> has run.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Makes the calling thread the main thread and installs the headless platform. A second
        /// call only takes the new context and thread (a later start in the same process).
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            MainLooper.Prepare();
            if (IsInitialized)
            {
                return;
            }

            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Ticker.SetDefault(new HeadlessTicker());
            DeviceDialogs.Subscribe();
            MainLooper.WaitsForUser = () => DeviceDialogs.Open.Count > 0;
            MainLooper.ItemRan += HeadlessScreen.Update;
            IsInitialized = true;
        }
    }
}
