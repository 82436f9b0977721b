/*
 * Declares one synchronous call that returns an IP address as a string.
 */
namespace Zalnetra.Mobile.Common.Interfaces.Platform
{
    public interface IIPAddressManager
    {
        string GetIPAddress();
    }
}
