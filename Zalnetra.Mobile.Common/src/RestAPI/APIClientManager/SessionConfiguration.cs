using MvvmCross;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.APIClientManager
{
    /// <summary>
    /// Holds the session's service URL, API key and environment name. The first reader after a
    /// clear asks the configuration client to start a session; one caller at a time does so.
    /// </summary>
    public static class SessionConfiguration
    {
        private static readonly SemaphoreSlim _asyncLock = new SemaphoreSlim(1, 1);
        private static SessionConfigModel _sessionConfig;

        public static void SetSessionUrl(SessionConfigModel sessionConfig)
        {
            _sessionConfig = sessionConfig;
        }

        public static void ClearSessionConfig()
        {
            _sessionConfig = null;
        }

        /// <summary>
        /// Null when the session could not be started.
        /// </summary>
        public static async Task<SessionConfigModel> GetSessionConfigAsync()
        {
            await _asyncLock.WaitAsync();

            try
            {
                if (_sessionConfig == null)
                {
                    await Mvx.IoCProvider.Resolve<IConfigurationClient>().StartSession();
                }

                return _sessionConfig;
            }
            finally
            {
                _asyncLock.Release();
            }
        }
    }
}
