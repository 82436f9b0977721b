/*
 * Search hit for a practice: address fields plus an id, an organisation code, a name and a
 * telephone number.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class GpPracticeSearchResultDto : BaseAddress
    {
        public Int32 PracticeId { get; set; }

		public String OrganisationCode { get; set; }

		public String Name { get; set; }

        public String Telephone { get; set; }

		/// <summary>
		/// Nullable, so a result can lack a distance.
		/// </summary>
		public Int32? Distance { get; set; }
	}
}
