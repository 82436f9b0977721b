/*
 * Message text plus the remote GP phone number, both as strings.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class RemoteGpDetailDto
    {
        public string Message { get; set; }

        public string RemoteGpPhoneNumber { get; set; }
    }
}
