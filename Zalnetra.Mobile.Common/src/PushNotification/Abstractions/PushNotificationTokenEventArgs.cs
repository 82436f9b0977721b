/*
 * Defines the handler delegate and event args that carry a push token string, set in the
 * constructor and read-only afterwards.
 */
using System;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public delegate void PushNotificationTokenEventHandler(object source, PushNotificationTokenEventArgs e);

    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
