/*
 * Declares getting a token, with refreshIfRequired defaulting to true, and setting one with a
 * validFrom time.
 */
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface IAccessTokenManager
    {
        Task<string> GetAccessToken(bool refreshIfRequired = true);

        Task SetAccessToken(DateTime validFrom, string token);
    }
}
