/*
 * Declares token and platform checks that each return an awaitable bool, plus a Platform name.
 */
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public interface IPushTokenValidator
    {
        string Platform { get; }

        Task<bool> Validate(string deviceToken);

        Task<bool> ValidatePlatform(string platform);
    }
}
