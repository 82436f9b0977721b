/*
 * Provider record with a nullable distance and customer id, a name, home, mobile and work
 * telephones, an email and a BaseAddress, plus a ProviderDetailDto holding its category, extra
 * addresses and specialities.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using Zalnetra.Mobile.Common.Entities.Policy.Base;

    public class ProviderCustomerDto
    {
        public int? Distance { get; set; }

        public int? CustomerId { get; set; }

        public string Name { get; set; }

        public string TelephoneHome { get; set; }

        public string TelephoneMobile { get; set; }

        public string TelephoneWork { get; set; }

        public string Email { get; set; }

        public BaseAddress Address { get; set; }

        public ProviderDetailDto Detail { get; set; }
    }
}
