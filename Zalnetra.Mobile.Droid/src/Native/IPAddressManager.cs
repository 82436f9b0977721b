/*
 * Reports one address for this device by resolving its own host name through DNS and taking the
 * first address returned.
 */
using System.Net;
using Zalnetra.Mobile.Common.Interfaces.Platform;

namespace Zalnetra.Mobile.Droid.Native
{
    public class IPAddressManager : IIPAddressManager
    {
        public string GetIPAddress()
        {
            IPAddress[] adresses = Dns.GetHostAddresses(Dns.GetHostName());

            // Only the first resolved entry is used; an empty result gives the caller null.
            if (adresses != null && adresses.Length > 0 && adresses[0] != null)
            {
                return adresses[0].ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
