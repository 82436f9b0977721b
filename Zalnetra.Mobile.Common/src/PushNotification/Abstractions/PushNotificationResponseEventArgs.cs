/*
 * Defines the handler delegate and event args for push notification responses. They have the same
 * shape as the data args: the passed dictionary reference is kept in the getter-only Data.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public delegate void PushNotificationResponseEventHandler(object source, PushNotificationResponseEventArgs e);

    public class PushNotificationResponseEventArgs : EventArgs
    {
        public PushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
