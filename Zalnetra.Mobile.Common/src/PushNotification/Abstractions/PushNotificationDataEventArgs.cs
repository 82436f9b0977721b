/*
 * Defines the handler delegate and the event args for push notification data. The constructor
 * keeps the given dictionary reference in the getter-only Data, so later changes to that
 * dictionary show through Data.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public delegate void PushNotificationDataEventHandler(object source, PushNotificationDataEventArgs e);

    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
