/*
 * Extends the base remote GP request with a telephone number and a call type string.
 */
using Zalnetra.Mobile.Common.Entities.Communication.Requests.Base;
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class SendRemoteGPAppointmentRequest : BaseSendRemoteGPRequest
    {
        public string Telephone { get; set; }

        public string TypeOfCall { get; set; }
    }
}
