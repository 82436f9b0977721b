/*
 * Provider record built on BaseContactDetailsDto, adding a name, a category, speciality fields and
 * addresses.
 */
using System.Collections.Generic;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ClaimProviderDto : BaseContactDetailsDto
    {
        public int CustomerId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nullable, so a missing distance is null and stays distinct from zero.
        /// </summary>
        public int? Distance { get; set; }

        /// <summary>
        /// A single second address, kept apart from the PracticeAddresses list.
        /// </summary>
        public ProviderAddressDto SecondAddress { get; set; }

        public string Category { get; set; }

        public List<ProviderAddressDto> PracticeAddresses { get; set; }

        public string Speciality { get; set; }

        public List<string> SubSpecialities { get; set; }

        public bool IsConditionProvider { get; set; }
    }
}
