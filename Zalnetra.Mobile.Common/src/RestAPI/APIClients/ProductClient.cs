/*
 * Wraps the product service's endpoints. Two calls post a contract id wrapped in a request object
 * and get typed replies, while the literature download posts a caller-built request and expects
 * raw bytes. Like the policy client, it adds no fields and passes "product" to the base
 * constructor.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Product.Request;
using Zalnetra.Mobile.Common.Entities.Product.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    public class ProductClient : BaseRestClient, IProductClient
    {
        public ProductClient() : base("product") { }

        public async Task<ServiceStatusMessage<byte[]>> DownloadProductLitrature(DownloadProductLiteratureRequest content)
        {
            // The byte-array helper is called without the trailing true used elsewhere. Its result
            // is cast with as, so a reply of any other type yields null rather than throwing.
            return await MakePostRequestReturnByteArray("downloadProductLiterature", JsonConvert.SerializeObject(content)) as ServiceStatusMessage<byte[]>;
        }

        public async Task<ServiceStatusMessage<ProductPolicyLiteraturesDto>> LoadProductLitratures(int contractId)
        {
            var content = JsonConvert.SerializeObject(new PolicyLiteraturesForPostDto {ContractId = contractId});
            return await MakePostRequestReturnObject<ProductPolicyLiteraturesDto>("loadPolicyLiteratures", content, true);
        }

        public async Task<ServiceStatusMessage<System.Collections.Generic.List<ProductPhoneDto>>> LoadCallUs(int contractId)
        {
            var content = JsonConvert.SerializeObject(new ContractSpecificRequest {ContractId = contractId});
            return await MakePostRequestReturnObject<System.Collections.Generic.List<ProductPhoneDto>>("loadCallUs", content, true);
        }
    }
}
