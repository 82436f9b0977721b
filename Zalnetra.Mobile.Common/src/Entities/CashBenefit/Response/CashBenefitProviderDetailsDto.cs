/*
 * Response for the provider step built from label-value pairs: each "…Field" string is paired with
 * a value string for provider name, postcode, practice name, speciality and registration number.
 * Provider name, speciality and registration number each have a visibility flag, and the latter
 * two an example text; postcode and practice name have neither. Text and AlternativelyVisitLink
 * are free strings.
 */
namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitProviderDetailsDto
    {
        public CashBenefitProviderDetailsDto()
        {
        }

        public string Text { get; set; }
        public bool IsProviderNameVisible { get; set; }
        public string ProviderNameField { get; set; }
        public string ProviderName { get; set; }
        public string PostcodeField { get; set; }
        public string Postcode { get; set; }
        public string PracticeNameField { get; set; }
        public string PracticeName { get; set; }
        public bool IsSpecialityVisible { get; set; }
        public string SpecialityField { get; set; }
        public string SpecialityExample { get; set; }
        /// <summary>
        /// The value is spelled Specialty while its label and example use Speciality, matching
        /// ProviderDetailsRequest.Specialty.
        /// </summary>
        public string Specialty { get; set; }
        public bool IsRegistrationNumberVisible { get; set; }
        public string RegistrationNumberField { get; set; }
        public string RegistrationNumberExample { get; set; }
        public string RegistrationNumber { get; set; }
        public string AlternativelyVisitLink { get; set; }
    }
}
