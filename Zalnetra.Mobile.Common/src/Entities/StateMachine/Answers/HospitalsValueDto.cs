/*
 * Hospital answer holding flags for not found and unknown, plus a list of the chosen hospitals as
 * ProviderCustomerDto records.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System.Collections.Generic;

    public class HospitalsValueDto
    {
        public bool HospitalNotFound { get; set; }

        public bool HospitalUnknown { get; set; }

        public IList<ProviderCustomerDto> Hospitals { get; set; }
    }
}
