/*
 * Detail for a GP appointment: messages, an email address, home, work and mobile phone numbers,
 * and family members typed from the CashBenefit response namespace.
 */
using System.Collections.Generic;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class GpAppointmentDetailDto
    {
        public string Message { get; set; }

        public string UnknownEmailMessage { get; set; }

        public string UnknownContactMethod { get; set; }

        public string Email { get; set; }

        public IList<FamilyMembersDto> FamilyMembers { get; set; }

        /// <summary>
        /// The three phone numbers are separate strings, not a list.
        /// </summary>
        public string TelephoneHome { get; set; }

        public string TelephoneWork { get; set; }

        public string TelephoneMobile { get; set; }
    }
}
