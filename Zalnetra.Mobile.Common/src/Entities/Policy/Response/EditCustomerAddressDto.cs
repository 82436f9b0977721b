/*
 * Address for editing, adding foreign-address and IsEditable flags plus a Message string in the
 * same object.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class EditCustomerAddressDto : BaseAddress
    {
        

        public bool IsForeignAddress { get; set; }

        public bool IsEditable { get; set; }

        public string Message { get; set; }
    }
}
