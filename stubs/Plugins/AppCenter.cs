// Stands in for Microsoft.AppCenter (AppCenter.Start), Microsoft.AppCenter.Analytics (TrackEvent),
// Microsoft.AppCenter.Crashes (TrackError) and the Microsoft.AppCenter.Push namespace: once a
// service is started, what it would send is reported to the device (Zalnetra.Stubs.DeviceHost).
using System;
using System.Collections.Generic;
using System.Linq;
using Zalnetra.Stubs;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Starts the App Center services.
    /// </summary>
    public static class AppCenter
    {
        private static readonly HashSet<Type> _started = new HashSet<Type>();

        /// <summary>
        /// Starts the given services; calls to a service not started are ignored.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (_started)
            {
                _started.UnionWith(services);
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (_started)
            {
                return _started.Contains(service);
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Tracks events.
    /// </summary>
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            if (!AppCenter.IsStarted(typeof(Analytics)))
            {
                return;
            }

            DeviceHost.Report("analytics", name + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// Reports handled errors.
    /// </summary>
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            if (!AppCenter.IsStarted(typeof(Crashes)))
            {
                return;
            }

            DeviceHost.Report("error", exception.GetType().FullName + ": " + exception.Message);
        }
    }
}

namespace Microsoft.AppCenter.Push
{
    /// <summary>
    /// Push service (imported by the Android head; nothing of it is called).
    /// </summary>
    public static class Push
    {
    }
}
