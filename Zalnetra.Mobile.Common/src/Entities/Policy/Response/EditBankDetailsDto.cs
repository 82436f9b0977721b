/*
 * Bank details with an IsEditable flag and a Message string alongside them.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class EditBankDetailsDto : BaseBankDetails
    {
        public bool IsEditable { get; set; }

        public string Message { get; set; }
    }
}
