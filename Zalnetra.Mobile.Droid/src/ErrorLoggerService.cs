using System;
using Serilog;

namespace Zalnetra.Mobile.Droid
{
    /// <summary>
    /// Records an exception nobody caught: into the app's log, and to App Center as a handled error
    /// so it is reported even when the app goes on running.
    /// </summary>
    public static class ErrorLoggerService
    {
        public static void LogError(Exception exception)
        {
            Log.Error(exception, "Unhandled exception: {Message}", exception.Message);
            Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);
        }
    }
}
