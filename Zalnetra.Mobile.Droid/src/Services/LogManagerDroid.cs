/*
 * Configures the global Serilog logger for the Android app. The constructor resolves the file
 * helper from the MvvmCross container, and ConfigureLogger uses it to place a rolling log file
 * under a personal "logfiles" folder. It also routes every event to the Android log. Initialize
 * runs that configuration before writing its optional first message, so it has to be called before
 * anything is logged through Log.
 */
using System;
using MvvmCross;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.Common.Logger;
using Serilog;
using IOPath = System.IO.Path;

namespace Zalnetra.Mobile.Droid.Services
{
    public class LogManagerDroid : LogManager
    {
        public LogManagerDroid() : base()
        {
            _fileHelper = Mvx.IoCProvider.Resolve<IFileHelper>();
        }

        public override void Initialize(string firstMessage)
        {
            ConfigureLogger();
            // Only the empty string skips the opening entry; any other message is logged at
            // Information level.
            if (firstMessage != "")
                Log.Information(firstMessage);
        }

        public override void ConfigureLogger()
        {
            var path = _fileHelper.GetPersonalLocalFilePath("logfiles");
            InitialFullFilePath = IOPath.Combine(path, "zalnetra-mobile.log");

            // The switch starts at Warning and is immediately lowered to Verbose, so every level
            // is recorded; keeping it in the shared levelSwitch field lets the minimum level be
            // changed later without rebuilding the logger.
            levelSwitch = new Serilog.Core.LoggingLevelSwitch(Serilog.Events.LogEventLevel.Warning);
            levelSwitch.MinimumLevel = Serilog.Events.LogEventLevel.Verbose;
            // Files roll at 8000 bytes and only three are kept, so roughly 24 KB of history
            // survives. With blockWhenFull false, the async wrapper drops events instead of
            // stalling callers once its 10000-entry buffer is full.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(levelSwitch)
                .WriteTo.Async(
                    t => t.File(path: InitialFullFilePath,
                        restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                        outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                        fileSizeLimitBytes: 8000,
                        rollOnFileSizeLimit: true,
                        retainedFileCountLimit: 3
                    ), blockWhenFull: false, bufferSize: 10000
                )
                .WriteTo.AndroidLog()
                .CreateLogger();
        }
    }
}
