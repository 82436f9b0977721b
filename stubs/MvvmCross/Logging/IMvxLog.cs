// Stands in for MvvmCross (Logging): the framework log the app writes to.
using System;

namespace MvvmCross.Logging
{
    /// <summary>
    /// Messages are templates with named placeholders (<c>{Message}</c>), filled from the
    /// arguments in order.
    /// </summary>
    public interface IMvxLog
    {
        void Trace(string message);

        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message, params object[] args);

        void ErrorException(string message, Exception exception);
    }
}
