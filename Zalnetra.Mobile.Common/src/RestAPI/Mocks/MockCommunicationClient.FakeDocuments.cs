/*
 * Supplies document bytes for the mock communication client by reading a PDF embedded as a
 * manifest resource in this assembly.
 */
using System.Net.Http;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.Tools;
using System.Reflection;
using Xamarin.Essentials;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public partial class MockCommunicationClient : BaseMockClient, ICommunicationClient
    {
        private byte[] FakeDocument()
        {
            Assembly assembly = typeof(MockCommunicationClient).GetTypeInfo().Assembly;
            byte[] bytes = null;
            // The name must match the embedded resource exactly; GetManifestResourceStream returns
            // null for a name it does not know.
            using (var strm = assembly.GetManifestResourceStream("Zalnetra.Mobile.Common.PsychiatricSpecialistReport.pdf"))

            {
                // The buffer is sized to the whole resource, so the document is returned as one
                // array.
                bytes = new byte[strm.Length];
                strm.Read(bytes, 0, bytes.Length);
            }
            return bytes;
        }

        /// <summary>
        /// The claim confirmation document; the sample PDF is the only document the mocks embed.
        /// </summary>
        private byte[] FakeConfirmationCashBenefitDocument()
        {
            return FakeDocument();
        }
    }
}
