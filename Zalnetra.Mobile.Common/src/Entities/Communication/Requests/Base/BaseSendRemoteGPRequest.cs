/*
 * Shared by SendRemoteGPAppointmentRequest and SendRemoteGPMessage: contract id, email address and
 * query text.
 */
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests.Base
{
    public class BaseSendRemoteGPRequest
    {
        public int ContractId { get; set; }

        public string Email { get; set; }

        public string Query { get; set; }
    }
}
