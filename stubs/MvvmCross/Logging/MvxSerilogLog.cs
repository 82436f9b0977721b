// Stands in for MvvmCross (Logging): the log provider, writing to the app's Serilog logger.
using System;
using Serilog;

namespace MvvmCross.Logging
{
    /// <summary>
    /// Writes each message through Serilog's static <see cref="Log.Logger"/>, read at each call,
    /// so the logger the app configures later is the one used. Serilog fills the named
    /// placeholders from the arguments in order.
    /// </summary>
    internal class MvxSerilogLog : IMvxLog
    {
        public void Trace(string message)
        {
            Log.Logger.Verbose(message);
        }

        public void Debug(string message)
        {
            Log.Logger.Debug(message);
        }

        public void Info(string message)
        {
            Log.Logger.Information(message);
        }

        public void Warn(string message)
        {
            Log.Logger.Warning(message);
        }

        public void Error(string message, params object[] args)
        {
            Log.Logger.Error(message, args);
        }

        public void ErrorException(string message, Exception exception)
        {
            Log.Logger.Error(exception, message);
        }
    }
}
