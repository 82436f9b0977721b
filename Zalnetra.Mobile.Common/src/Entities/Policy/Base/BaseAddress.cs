using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    /// <summary>
    /// The four address lines and the postcode shared by customer, provider and search addresses.
    /// </summary>
    public class BaseAddress
    {
        public String AddressLine1 { get; set; }

        public String AddressLine2 { get; set; }

        public String AddressLine3 { get; set; }

        public String AddressLine4 { get; set; }

        public String Postcode { get; set; }
    }
}
