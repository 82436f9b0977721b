using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    /// <summary>
    /// The e-mail address and the three telephone numbers of a customer or a provider.
    /// </summary>
    public class BaseContactDetailsDto
    {
        public String Email { get; set; }

        public String TelephoneHome { get; set; }

        public String TelephoneMobile { get; set; }

        public String TelephoneWork { get; set; }
    }
}
