/*
 * Registration step payload that adds a customer id, a date of birth and a postcode to the fields
 * inherited from BaseRegistrationRequest.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests
{
    using System;
    using Zalnetra.Mobile.Common.Entities.Security.Requests.Base;

    public class RegistrationDpaRequest : BaseRegistrationRequest
    {
        public int CustomerId { get; set; }

        public DateTime DateOfBirth { get; set; }

        public string Postcode { get; set; }
    }
}
