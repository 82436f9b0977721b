/*
 * Groups a customer's name, birth date, contact, address, bank and practice sections; each of the
 * six section types carries its own HasNotification flag.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class PolicyCustomerDetailsDto
    {
        public CustomerNameDto Name { get; set; }

        public BirthdateDto DateOfBirth { get; set; }

        public ContactDetailsDto ContactDetails { get; set; }

        public CustomerAddressDto Address { get; set; }

        public BankDetailsDto ClaimBankDetails { get; set; }

        public GpPracticeDto GpPractice { get; set; }
    }
}
