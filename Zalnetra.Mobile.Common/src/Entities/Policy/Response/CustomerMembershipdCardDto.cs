/*
 * Response data for a customer's membership card: the customer's id, a Name, the separate name
 * parts, the product and healthcare partner names, and the IsProtocol flag.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerMembershipdCardDto
    {
        public int CustomerId { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }

        public string ProductName { get; set; }

        public string HealthcarePartnerName { get; set; }

        public bool IsProtocol { get; set; }
    }
}
