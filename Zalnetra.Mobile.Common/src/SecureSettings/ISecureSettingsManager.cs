/*
 * Declares one awaitable call that yields a SecureSettings object.
 */
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.SecureSettings
{
    public interface ISecureSettingsManager
    {
        Task<SecureSettings> GetSecureSettingsAsync();
    }
}
