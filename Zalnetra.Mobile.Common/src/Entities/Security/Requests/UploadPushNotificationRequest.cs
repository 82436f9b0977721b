/*
 * Push registration data: a platform name and a handle, both strings.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    public class UploadPushNotificationRequest
    {
        public string Platform { get; set; }

        public string Handle { get; set; }
    }
}
