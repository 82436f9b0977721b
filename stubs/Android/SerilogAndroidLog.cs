// Stands in for Serilog.Sinks.Xamarin's AndroidLog sink: on a phone it writes to logcat; here it writes to
// the process's trace output (shown under Mono with MONO_TRACE_LISTENER=Console.Error, otherwise nowhere).
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class LoggerConfigurationAndroidExtensions
    {
        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
            string outputTemplate = "[{Level}] {Message:l}{NewLine:l}{Exception:l}")
        {
            return sinkConfiguration.Sink(new AndroidLogSink(new MessageTemplateTextFormatter(outputTemplate, null)), restrictedToMinimumLevel);
        }

        private sealed class AndroidLogSink : ILogEventSink
        {
            private readonly MessageTemplateTextFormatter _formatter;

            public AndroidLogSink(MessageTemplateTextFormatter formatter)
            {
                _formatter = formatter;
            }

            public void Emit(LogEvent logEvent)
            {
                using (var writer = new StringWriter())
                {
                    _formatter.Format(logEvent, writer);
                    Trace.Write(writer.ToString());
                }
            }
        }
    }
}
