/*
 * Date of birth for editing, with an IsEditable flag and a Message; unlike BirthdateDto it has no
 * notification flag.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class EditPolicyCustomerDobDto
    {
        public DateTime DateOfBirth { get; set; }

        public bool IsEditable { get; set; }

        public string Message { get; set; }
    }
}
