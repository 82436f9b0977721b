/*
 * Contact details returned for editing, with an IsEditable flag and a Message text.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class EditContactDetailsDto : BaseCustomerContactDetails
    {
        public bool IsEditable { get; set; }

        public string Message { get; set; }
    }
}
