/*
 * Lists the keys a state parameter can take. None of the members has an explicit value, so each
 * one's number is its position, starting at 0 for ClaimingForHimself. Inserting or reordering
 * members shifts every later number, which matters wherever these values are kept or sent as
 * integers rather than names.
 */
namespace Zalnetra.Mobile.Common.Enums
{
    public enum StateParameterType
    {
        ClaimingForHimself,

        ContractId,

        CustomerAddress,

        CustomerAddressText,

        CustomerId,

        DistanceQuestionText,

        EndDate,

        ExcludedProviderId,

        HasUnknown,

        LastValue,

        LastValueDescription,

        OtherInsurerAdviseText,

        OtherInsurerAdviseWarningText,

        OtherInsurerCustomerNumberText,

        OtherInsurerIsSubscriberText,

        OtherInsurerNameText,

        OtherInsurerDetailsText,

        ReasonForNotProceedingWithTheOtherInsurerText,

        OtherInsurerPolicyTypeText,

        NotFoundText,

        PhoneNumber,

        Postcode,

        PrintJobId,

        ProviderText,

        ProviderType,

        ProviderLatitudeFrom,

        ProviderLongitudeFrom,

        SearchType,

        SecondAddressText,

        SecondAddress,

        StartDate,

        UnknownText,

        SearchProviderInfoText,

        HeaderText,

        PlainText,

        SnomedConditionId,

        Url,

        BottomAdvice,

        /// <summary>
        /// As the last member, this one is implicitly 38, because numbering rises by one from 0.
        /// </summary>
        CenteredAdvice
    }
}
