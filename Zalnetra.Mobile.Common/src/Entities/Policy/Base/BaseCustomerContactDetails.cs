/*
 * Contact details extended with preferred telephone and preferred contact method strings.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public class BaseCustomerContactDetails : BaseContactDetailsDto
    {
        public String PreferedTelephone { get; set; }

        public String PreferedContactMethod { get; set; }
    }
}
