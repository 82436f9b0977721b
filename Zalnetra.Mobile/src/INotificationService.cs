/*
 * Clears the app badge or sets it to a given number.
 */
namespace Zalnetra.Mobile
{
    public interface INotificationService
    {
        void ClearBadge();

        void SetBadgeNumber(int numberOfBadge);
    }
}
