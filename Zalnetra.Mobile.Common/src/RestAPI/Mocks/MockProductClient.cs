/*
 * Stands in for the product REST client by answering each call with canned data instead of a
 * network request. The literature download returns a PDF embedded in the assembly, and the call-us
 * and literature-list methods parse fixed JSON text through the inherited Deserialize. Each method
 * builds a ServiceStatusMessage marked as succeeded and completes its task before returning it.
 * The methods share no state, so they can be called in any order.
 */
using Zalnetra.Mobile.Common.Entities.Product.Request;
using Zalnetra.Mobile.Common.Entities.Product.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Reflection;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public class MockProductClient : BaseMockClient, IProductClient
    {
        /// <summary>
        /// Reads the whole embedded PDF into a new array. It runs on every download, so each call
        /// reads the resource again and returns its own copy.
        /// </summary>
        private byte[] FakeDocument()
        {
            // This needs to be an embedded resource
            var assembly = typeof(MockProductClient).GetTypeInfo().Assembly;

            byte[] result;
            // Manifest resource names join the project's default namespace with the file's path,
            // so renaming or moving the PDF changes the name this lookup must use.
            using (var stream = assembly.GetManifestResourceStream("Zalnetra.Mobile.Common.PsychiatricSpecialistReport.pdf"))
            {
                // The buffer takes its size from the stream's Length, so it holds exactly the
                // resource's byte count.
                result = new byte[stream.Length];
                stream.Read(result, 0, result.Length);
            }

            return result;
        }

        /// <summary>
        /// The request is ignored, so every download returns the same PDF with DidSucceed set to
        /// true.
        /// </summary>
        public Task<ServiceStatusMessage<byte[]>> DownloadProductLitrature(DownloadProductLiteratureRequest content)
        {
            // The task is completed before it is returned, so an awaiting caller continues
            // straight away without yielding.
            TaskCompletionSource<ServiceStatusMessage<byte[]>> tcs = new TaskCompletionSource<ServiceStatusMessage<byte[]>>();

            var ssm = new ServiceStatusMessage<byte[]>();
            byte[] pdf = FakeDocument();
            ssm.Entity = pdf;
            ssm.DidSucceed = true;
            tcs.SetResult(ssm);

            return tcs.Task;
        }

        public Task<ServiceStatusMessage<List<ProductPhoneDto>>> LoadCallUs(int contractId)
        {
            // Two departments; the second has null openingHours, so the screens that show this
            // data must handle a department with no hours listed.
            string fakeResult = @"
            [
              {
                ""department"": ""General enquiries and claims"",
                ""phone"": ""01632 960000"",
                ""openingHours"": [
                  {
                    ""period"": ""Monday - Friday"",
                    ""hours"": ""8am - 7pm""
                  },
                  {
                    ""period"": ""Saturday"",
                    ""hours"": ""9am - 12pm""
                  }
                ]
              },
              {
                ""department"": ""Worldwide Coordination Centre"",
                ""phone"": ""(+44) 20 7946 0000"",
                ""openingHours"": null
              }
            ]
            ";

            // The fixture passes through the same DTO type as real responses, so mismatched
            // property names would surface here too.
            var content = Deserialize<List<ProductPhoneDto>>(fakeResult);

            var ssm = new ServiceStatusMessage<List<ProductPhoneDto>> { DidSucceed = true, Entity = content };
            TaskCompletionSource<ServiceStatusMessage<List<ProductPhoneDto>>> tcs = new TaskCompletionSource<ServiceStatusMessage<List<ProductPhoneDto>>>();
            tcs.SetResult(ssm);

            return tcs.Task;
        }

        /// <summary>
        /// The contractId is ignored; every contract gets the same five documents.
        /// </summary>
        public Task<ServiceStatusMessage<ProductPolicyLiteraturesDto>> LoadProductLitratures(int contractId)
        {

            // Each entry sets either productLiteratureId or documentId and leaves the other null.
            // For example, the certificate has documentId 950641427 and no productLiteratureId.
            string fakeResult = @"
            {
              ""title"": ""Scheme Documents"",
              ""literatures"": [
                {
                  ""productLiteratureId"": 15381,
                  ""documentId"": null,
                  ""name"": ""Protocol Long Term (Chronic) Leaflet"",
                  ""startDate"": ""2017-04-01T00:00:00""
                },
                {
                  ""productLiteratureId"": 15873,
                  ""documentId"": null,
                  ""name"": ""Northwind Claim Form 2018"",
                  ""startDate"": ""2018-04-01T00:00:00""
                },
                {
                  ""productLiteratureId"": 17053,
                  ""documentId"": null,
                  ""name"": ""Northwind Benefit Summary"",
                  ""startDate"": ""2019-04-01T00:00:00""
                },
                {
                  ""productLiteratureId"": 17054,
                  ""documentId"": null,
                  ""name"": ""Northwind Trust Guidebook"",
                  ""startDate"": ""2019-04-01T00:00:00""
                },
                {
                  ""productLiteratureId"": null,
                  ""documentId"": 950641427,
                  ""name"": ""Certificate Of Participation"",
                  ""startDate"": ""2019-04-01T00:00:00""
                }
              ],
              ""message"": null
            }
            ";

            var content = Deserialize<ProductPolicyLiteraturesDto>(fakeResult);

            var ssm = new ServiceStatusMessage<ProductPolicyLiteraturesDto> {DidSucceed=true, Entity = content };
            TaskCompletionSource<ServiceStatusMessage<ProductPolicyLiteraturesDto>> tcs = new TaskCompletionSource<ServiceStatusMessage<ProductPolicyLiteraturesDto>>();
            tcs.SetResult(ssm);

            // The task is returned already completed, holding the successful message.
            return tcs.Task; ;
        }


    }
}
