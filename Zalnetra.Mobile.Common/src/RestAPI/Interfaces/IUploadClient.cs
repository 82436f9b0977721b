/*
 * Declares a fluent upload client. SetUrl and SetToken return IUploadClient so calls can chain,
 * followed by GetValidationContext and UploadFiles, which takes photos and an IP address.
 */
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Entities.Upload;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface IUploadClient
    {
        IUploadClient SetUrl(string url);

        IUploadClient SetToken(string token);

        Task<ServiceStatusMessage<UploadDetailsDto>> GetValidationContext();

        Task<ServiceStatusMessage<UploadFileDto>> UploadFiles(PhotoMediaFile[] files, string ipAddress);
    }
}
