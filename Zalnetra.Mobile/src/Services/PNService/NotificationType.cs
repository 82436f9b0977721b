/*
 * Two notification kinds numbered 1 and 2; default 0 names neither.
 */
namespace Zalnetra.Mobile.Services.PNService
{
    public enum NotificationType
    {
        Bespoke = 1,

        NewMessage = 2
    }
}
