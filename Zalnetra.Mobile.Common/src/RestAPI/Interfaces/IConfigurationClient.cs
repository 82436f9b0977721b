/*
 * Declares StartSession, which returns no payload, and a typed fetch of SessionConfigModel.
 */
using Zalnetra.Mobile.Common.Entities.Configuration;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface IConfigurationClient
    {
        Task StartSession();

        Task<ServiceStatusMessage<SessionConfigModel>> GetConfigurationForAppVersion();
    }
}
