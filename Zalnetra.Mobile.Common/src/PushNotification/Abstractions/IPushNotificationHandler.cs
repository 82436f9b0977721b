/*
 * Declares callbacks for push notification errors, actions, openings and receipt. Only OnReceived
 * gets a raw parameter dictionary instead of a NotificationResponse.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public interface IPushNotificationHandler
    {
        void OnError(string error);

        void OnAction(NotificationResponse response);

        void OnOpened(NotificationResponse response);

        void OnReceived(IDictionary<string, object> parameters);
    }
}
