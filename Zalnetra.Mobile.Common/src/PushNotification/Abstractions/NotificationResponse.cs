using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// What a tapped notification or one of its actions carries back to the handler.
    /// </summary>
    public class NotificationResponse
    {
        public NotificationResponse(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
