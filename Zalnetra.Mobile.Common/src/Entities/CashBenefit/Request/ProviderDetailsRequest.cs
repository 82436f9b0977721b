/*
 * Carries provider details for one claim as strings keyed by ClaimId: provider and practice names,
 * postcode, specialty and registration number, the same value names used on
 * CashBenefitProviderDetailsDto.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Request
{
    public class ProviderDetailsRequest
    {
        public ProviderDetailsRequest()
        {
        }
        
        public int ClaimId { get; set; }
        public string ProviderName { get; set; }
        public string PracticeName { get; set; }
        public string Postcode { get; set; }
        public string Specialty { get; set; }
        public string RegistrationNumber { get; set; }
    }
}
