using Zalnetra.Mobile.Common.Entities.Policy.Response;
using static Zalnetra.Mobile.Common.Constants;

namespace Zalnetra.Mobile.Models.Contact
{
    /// <summary>
    /// A department's phone, text and opening hours, tagged with the remote GP option it opens.
    /// </summary>
    public class ContactModel : ProductPhoneDto
    {
        public RemoteGPType RemoteGPType { get; set; }
    }
}
