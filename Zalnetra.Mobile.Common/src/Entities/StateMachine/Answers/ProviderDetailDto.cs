/*
 * Provider detail with an authorised string, a category, a second address kept as four flat lines
 * and a postcode, a list of BaseAddress practice addresses, one main ProviderSpecialityDto and a
 * list of sub-specialities; unlike ProviderESDto, the second address here is not a BaseAddress.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System.Collections.Generic;
    using Zalnetra.Mobile.Common.Entities.Policy.Base;

    public class ProviderDetailDto
    {
        public string Authorised { get; set; }

        public string ProviderCategory { get; set; }

        public string SecondAddress1 { get; set; }

        public string SecondAddress2 { get; set; }

        public string SecondAddress3 { get; set; }

        public string SecondAddress4 { get; set; }

        public string SecondPostcode { get; set; }

        public List<BaseAddress> PracticeAddresses { get; set; }

        public ProviderSpecialityDto ProviderSpeciality { get; set; }

        public List<ProviderSpecialityDto> ProviderSubSpecialities { get; set; }
    }
}
