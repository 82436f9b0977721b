/*
 * Adds nothing to BaseSendRemoteGPRequest; it only gives that payload its own type.
 */
using Zalnetra.Mobile.Common.Entities.Communication.Requests.Base;
namespace Zalnetra.Mobile.Common.Entities.Communication.Requests
{
    public class SendRemoteGPMessage : BaseSendRemoteGPRequest
    {
    }
}
