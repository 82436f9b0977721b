/*
 * Defines the error kinds, handler delegate and event args for push notification failures. Type
 * and Message are getter-only and set once in the constructor, so the args cannot change after
 * they are built. Unknown is 0, so default(PushNotificationErrorType) reads as Unknown.
 */
using System;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public enum PushNotificationErrorType
    {
        Unknown,
        PermissionDenied,
        RegistrationFailed,
        UnregistrationFailed
    }

    public delegate void PushNotificationErrorEventHandler(object source, PushNotificationErrorEventArgs e);

    public class PushNotificationErrorEventArgs : EventArgs
    {
        public PushNotificationErrorEventArgs(PushNotificationErrorType type, string message)
        {
            Type    = type;
            Message = message;
        }

        public PushNotificationErrorType Type { get; }

        public string Message { get; }
    }
}
