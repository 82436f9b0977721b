namespace Zalnetra.Mobile.Common.WorkFlow
{
    /// <summary>
    /// The provider types a claim flow answer names; matched by name as text.
    /// </summary>
    public enum ProviderTypes
    {
        Hospital,
        Specialist,
        General,
        SpecialistAndTherapist,
        SpecialistAndHospital,
        Therapist,
        TherapistAndHospital
    }

    /// <summary>
    /// The search type sent with a provider search. Values start at 1, as 0 means the type is
    /// unknown.
    /// </summary>
    public enum ProviderSearchTypes
    {
        Hospital = 1,
        Specialist = 2,
        General = 3,
        SpecialistAndTherapist = 4,
        SpecialistAndHospital = 5,
        Therapist = 6
    }
}
