/*
 * Flat provider record with the same id, name, distance, three telephones and email as
 * ProviderCustomerDto, but with the category, the iNaxosSpeciality string and the sub-specialities
 * held as plain strings. Its customer address, second address and practice addresses are
 * BaseAddress values, not a nested ProviderDetailDto.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class ProviderESDto
    {
        public int? CustomerId { get; set; }

        public string Name { get; set; }

        public int? Distance { get; set; }

        public string TelephoneHome { get; set; }

        public string TelephoneMobile { get; set; }

        public string TelephoneWork { get; set; }

        public string Email { get; set; }

        public BaseAddress CustomerAddress { get; set; }

        public string ProviderCategory { get; set; }

        public string iNaxosSpeciality { get; set; }

        public List<string> SubSpecialities { get; set; }

        public BaseAddress SecondAddress { get; set; }

        public List<BaseAddress> PracticeAddresses { get; set; }
    }
}
