/*
 * Declares a product literature download, a literature listing and a phone-number load. Only the
 * download takes a request object and returns raw bytes; the two loads key on contractId.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Product.Request;
using Zalnetra.Mobile.Common.Entities.Product.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface IProductClient
    {
        Task<ServiceStatusMessage<byte[]>> DownloadProductLitrature(DownloadProductLiteratureRequest content);

        Task<ServiceStatusMessage<ProductPolicyLiteraturesDto>> LoadProductLitratures(int contractId);

        Task<ServiceStatusMessage<List<ProductPhoneDto>>> LoadCallUs(int contractId);
    }
}
