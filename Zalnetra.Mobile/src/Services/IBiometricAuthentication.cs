/*
 * Returns a LocalAuthType naming the available local authentication kind.
 */
using Zalnetra.Mobile.Enums;

namespace Zalnetra.Mobile.Services
{
    public interface IBiometricAuthentication
    {
        LocalAuthType GetAuthType();
    }
}
