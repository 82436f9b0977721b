using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public class MockAccessTokenManager : IAccessTokenManager
    {
        private readonly SemaphoreSlim _asyncLock = new SemaphoreSlim(1, 1);
        private readonly TimeSpan _refreshInterval = TimeSpan.FromSeconds(270);
        private DateTime _lastRefreshTime = DateTime.MinValue;
        private string _cachedToken = string.Empty;

        /// <summary>
        /// Resolve this lazily so we don't create a loop
        /// We need to lazy initialize this so that it gets initialized after Mvx has been initialized.
        /// </summary>
        private ISecurityClient _authClient;

        private ISecurityClient AuthClient
        {
            get
            {
                if (_authClient == null)
                {
                    _authClient = Mvx.IoCProvider.Resolve<ISecurityClient>();
                }
                return _authClient;
            }
        }

        /// <summary>
        /// Without the flag the held token is returned as it is; with it, the token is fetched
        /// again when empty or when 270 seconds have passed.
        /// </summary>
        public async Task<string> GetAccessToken(bool refreshIfRequired)
        { 
            if (!refreshIfRequired)
            {
                return _cachedToken;
            }

            // One caller at a time, so overlapping calls share one fetch instead of each signing
            // in.
            await _asyncLock.WaitAsync();
			try
			{
                if (string.IsNullOrWhiteSpace(_cachedToken)
                    || DateTime.UtcNow - _lastRefreshTime > _refreshInterval)
                {
                    // Stamped before the fetch; if the fetch throws, the old token stays but
                    // counts as fresh.
                    _lastRefreshTime = DateTime.UtcNow;
                    _cachedToken = await AuthClient.GetAccessToken();
                }

                return _cachedToken;
			}
			catch (Exception ex)
			{
                throw ex;
			}
			finally
			{
                // Released even when the fetch throws, so later callers are not blocked.
                _asyncLock.Release();    
			}
        }

        /// <summary>
        /// Only a newer validFrom replaces the cache, so an older token arriving late is ignored.
        /// </summary>
        public async Task SetAccessToken(DateTime validFrom, string token)
        {
	        await _asyncLock.WaitAsync();
			
            if (validFrom > _lastRefreshTime)
            {
				_cachedToken = token;
				_lastRefreshTime = validFrom;
            }

            _asyncLock.Release();
        }
    }
}
