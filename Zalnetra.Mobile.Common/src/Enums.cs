/*
 * Declares MediaType and a set of enums for a step-based state machine: the coarse steps, the
 * finer states within them, an authorisation status and question types. MediaType sits in the root
 * namespace while the others sit in the nested Enums namespace, so callers of those need that
 * extra using. Each enum in the Enums namespace pins every member with an explicit number, so
 * reordering or inserting members leaves existing integers unchanged; MediaType alone takes its
 * values from declaration order, so moving a member there changes its number.
 */
namespace Zalnetra.Mobile.Common
{
    /// <summary>
    /// Values come from order: None is 0 and therefore the default, then Photo 1, Video 2, Audio 3
    /// and File 4.
    /// </summary>
    public enum MediaType
    {
        None,
        Photo,
        Video,
        Audio,
        File
    }
}

namespace Zalnetra.Mobile.Common.Enums
{
    /// <summary>
    /// Unknown is 0, so an unset step reads as Unknown. The numbers give the step order used here,
    /// for example EligibilityStep is 4 and ProviderStep 5.
    /// </summary>
    public enum StateMachineSteps
    {
        Unknown = 0,
        CustomerInformationStep = 1,
        WhoStep = 2,
        WhatStep = 3,
        EligibilityStep = 4,
        ProviderStep = 5,
        OutcomeStep = 6,
        DemoStep = 7
    }

    /// <summary>
    /// Values run without gaps from 0 to 158, with Unknown at 0 as the default; a new member takes
    /// 159. Numeric order does not follow step order: Eligibility states (84–93) come after
    /// Provider states (56–83), although EligibilityStep is 4 and ProviderStep is 5 in
    /// StateMachineSteps, so ranges cannot be compared by step number.
    /// </summary>
    public enum StateMachineStates
    {
        Unknown = 0,

        /// <summary>
        /// Who states hold 1–15, with one more member, WhoStepIsFullyManagedCustomer, at 128.
        /// </summary>
        WhoStepInitial = 1,
        WhoStepWhoTheClaimRelatesTo = 2,
        WhoStepClaimType = 3,
        WhoStepClaimTypeOtherHowToMakeAClaim = 4,
        WhoStepGetContract = 5,
        WhoStepGetGroupContact = 6,
        WhoStepNoGroupContactMatch = 7,
        WhoStepNoLivePmiContract = 8,
        WhoStepGetOtherCompanyFlag = 9,
        WhoStepGetOtherCompanyDetails = 10,
        WhoStepCheckGenderOfCso = 11,
        WhoStepConfirmSchemeEligibility = 12,
        WhoStepShowNotEligibleCustomerAdvice = 13,
        WhoStepFinal = 14,
        WhoStepJumpToNextStep = 15,

        /// <summary>
        /// What states hold 16–55, with WhatStepDuplicateClaimsAdvice at 124 and
        /// WhatStepHighlyComplexConditionAdvice at 140 outside that range.
        /// </summary>
        WhatStepInitial = 16,
        WhatStepGetCondition = 17,
        WhatStepGetIfConfirmedDiagnosis = 18,
        WhatStepGetIfHasDiagnosis = 19,
        WhatStepGetConditionLaterality = 20,
        WhatStepGetConditionBodyPart = 21,
        WhatStepDuplicatePendingClaims = 22,
        WhatStepDuplicateAuthorisedNonChronicClaims = 23,
        WhatStepGetIfPlannedSurgicalTreatment = 24,
        WhatStepGetFirstOccurenceOfSymptoms = 25,
        WhatStepGetIfSymptomsOccuredBefore = 26,
        WhatStepGetSymptomsPreviousDate = 27,
        WhatStepWhatIsClaimingFor = 28,
        WhatStepGetIfCustomerMentionedAccident = 29,
        WhatStepGetTpaFlag = 30,
        WhatStepUnsureTpAdvice = 31,
        WhatStepTpDetails = 32,
        WhatStepTpAdvice = 33,
        WhatStepGetAccidentType = 34,
        WhatStepGetSportActivity = 35,
        WhatStepGetIfPaidSportActivity = 36,
        WhatStepDeclineClaimBecausePaidSportActivity = 37,
        WhatStepGetTripFallSlipAccidentDetails = 38,
        WhatStepGetWinterSportsHoliday = 39,
        WhatStepGetWinterSportDetails = 40,
        WhatStepGetIfAccidentHappenedOverseasOrUk = 41,
        WhatStepGetOverseasCountry = 42,
        WhatStepDeclineClaimBecauseNotFcoAllowedTravel = 43,
        WhatStepGetTrafficAccidentContext = 44,
        WhatStepGetIfCarPassengerSafetyWasEnsured = 45,
        WhatStepGetIfMotorcycleOrBicycleSafetyWasEnsured = 46,
        WhatStepGetIncidentDescriptionFreeText = 47,
        WhatStepGetCriminalConvictionStatus = 48,
        WhatStepGetAttackOrAssaultAccidentDetails = 49,
        WhatStepGetOtherAccidentDetails = 50,
        WhatStepGetWhereDidTheAccidentHappen = 51,
        WhatStepGetRugbycareDetails = 52,
        WhatStepFinal = 53,
        WhatStepFinalYesBut = 54,
        WhatStepJumpToNextStep = 55,

        /// <summary>
        /// Provider states hold 56–83 and continue at 125–127, 133 and 141, so a range check on
        /// 56–83 alone misses five Provider states.
        /// </summary>
        ProviderStepInitial = 56,
        ProviderStepReferredTo = 57,
        ProviderStepGetSpecialistName = 58,
        ProviderStepPremiumHospitalExcludedForMainProvider = 59,
        ProviderStepDifferentProviderToSee = 60,
        ProviderStepProviderNotFound = 61,
        ProviderStepProviderSpecialityNotCovered = 62,
        ProviderStepGetTherapistName = 63,
        ProviderStepGetTherapyType = 64,
        ProviderStepWhatReferredFor = 65,
        ProviderStepLinkedProviderSearch = 66,
        ProviderStepCheckIfCustomerWillPersonallySelectProvider = 67,
        ProviderStepGetIfCustomerWantsHelpFindingProvider = 68,
        ProviderStepGetWhoWillBeSeeingAtHospital = 69,
        ProviderStepUnauthorisedProviderPendingClaim = 70,
        ProviderStepGetProviderWithHelp = 71,
        ProviderStepCheckProviderIsCorrectForCondition = 72,
        ProviderStepGetHospital = 73,
        ProviderStepPremiumHospitalExcludedForHospitals = 74,
        ProviderStepOutOfScaleHospitalForMainProvider = 75,
        ProviderStepOutOfScaleHospitalForHospitalSearch = 76,
        ProviderStepDifferentHospitalToAttend = 77,
        ProviderStepAnyTreatmentTakingPlaceInUk = 78,
        ProviderStepHospitalNotFound = 79,
        ProviderStepUnauthorisedHospital = 80,
        ProviderStepSetClaimToPendingDueToUnknownProvider = 81,
        ProviderStepFinal = 82,
        ProviderStepJumpToNextStep = 83,

        /// <summary>
        /// Eligibility states hold 84–93 plus 136 and 137.
        /// </summary>
        EligibilityStepInitial = 84,
        EligibilityStepHasGpBeenConsulted = 85,
        EligibilityStepGetGroupContact = 86,
        EligibilityStepWhenReferred = 87,
        EligibilityStepHasGpSurgeryBeenVisited = 88,
        EligibilityStepGetGpSurgeryName = 89,
        EligibilityStepGetReferringGpSurgeryName = 90,
        EligibilityStepShowInfoAboutNuffieldRapidAccessService = 91,
        EligibilityStepFinal = 92,
        EligibilityStepJumpToNextStep = 93,

        /// <summary>
        /// Customer information states hold 94–123 and, unlike the Who, What, Provider, Eligibility
        /// and Outcome groups, have no JumpToNextStep member.
        /// </summary>
        CustomerInformationStepInitial = 94,
        CustomerInformationStepGetCallerName = 95,
        CustomerInformationStepIsClaimingForHimself = 96,
        CustomerInformationStepIsClaimingForSomeoneElse = 97,
        CustomerInformationStepGetRelationshipToTheCustomer = 98,
        CustomerInformationStepGetCallingHospital = 99,
        CustomerInformationStepGetCustomerNumber = 100,
        CustomerInformationStepHasCustomerNumber = 101,
        CustomerInformationStepDoesntHaveCustomerNumber = 102,
        CustomerInformationStepCheckIfShouldSendCustomerNumberViaSms = 103,
        CustomerInformationStepCheckIfCorrectMobileNumber = 104,
        CustomerInformationStepSendCustomerNumberViaSms = 105,
        CustomerInformationStepGetCorrectMobileNumber = 106,
        CustomerInformationStepCheckIfShouldAdviseOfCustomerNumber = 107,
        CustomerInformationStepAdviseOfCustomerNumber = 108,
        CustomerInformationStepAskDpaQuestions = 109,
        CustomerInformationStepCorrectDpaQuestions = 110,
        CustomerInformationStepDpaAlreadyChecked = 111,
        CustomerInformationStepIsCallingHimselfButNotAllowed = 112,
        CustomerInformationStepGetContract = 113,
        CustomerInformationStepNoLivePmiContract = 114,
        CustomerInformationStepIsFullyManagedCustomer = 115,
        CustomerInformationStepGetGroupContact = 116,
        CustomerInformationStepNoGroupContactMatch = 117,
        CustomerInformationStepGetIntermediaryContact = 118,
        CustomerInformationStepNoIntermediaryContactMatch = 119,
        CustomerInformationStepCheckIfShouldDisplayICat = 120,
        CustomerInformationStepDisplayEmailValidation = 121,
        CustomerInformationStepDisplayICat = 122,
        CustomerInformationStepFinal = 123,

        /// <summary>
        /// From 124 on, members are no longer grouped by step: one What, three Provider and one Who
        /// state, then Outcome states at 129–132, 134, 135 and 139.
        /// </summary>
        WhatStepDuplicateClaimsAdvice = 124,

        ProviderStepConfirmProviderStatusMessage = 125,
        ProviderStepConfirmDistanceOver200Miles = 126,
        ProviderStepAddressNotConfirmedAdvice = 127,

        WhoStepIsFullyManagedCustomer = 128,

        OutcomeStepInitial = 129,
        OutcomeStepFinal = 130,
        OutcomeStepJumpToNextStep = 131,
        OutcomeStepShowAdvices = 132,

        ProviderStepSummary = 133,

        OutcomeStepAuthorisedClaimWhatToDoNow = 134,
        OutcomeStepAwaitingFormClaimWhatToDoNow = 135,

        EligibilityStepConfirmDistanceOver100Miles = 136,
        EligibilityStepAddressNotConfirmedAdvice = 137,
        /// <summary>
        /// UnfinishedClaims has no step prefix, and OutcomeShowAdvicesPartTwo lacks the Step word
        /// used by the other Outcome names, so matching by name prefix misses them.
        /// </summary>
        UnfinishedClaims = 138,
        OutcomeShowAdvicesPartTwo = 139,

        WhatStepHighlyComplexConditionAdvice = 140,
        ProviderStepInadequateHospital = 141,

        /// <summary>
        /// Demo states hold 142–156 and 158 and use the prefix Demo, not the DemoStep name used in
        /// StateMachineSteps.
        /// </summary>
        DemoInitial = 142,
        DemoGetCondition = 143,
        DemoHighlyComplexConditionAdvice = 144,
        DemoHasGpSurgeryBeenVisited = 145,
        DemoGetGpSurgeryName = 146,
        DemoHasGpBeenConsulted = 147,
        DemoShowInfoAboutNuffieldRapidAccessService = 148,
        DemoReferredTo = 149,
        DemoGetSpecialistName = 150,
        DemoGetTherapistName = 151,
        DemoWhatReferredFor = 152,
        DemoGetWhoWillBeSeeingAtHospital = 153,
        DemoShowAdvices = 154,
        DemoShowAdvicesPartTwo = 155,
        DemoFinal = 156,

        /// <summary>
        /// This member has no step prefix; its Demo counterpart follows at 158.
        /// </summary>
        IncorrectProviderForConditionAdvice = 157,
        DemoIncorrectProviderForConditionAdvice = 158

    }

    /// <summary>
    /// Its only member, Authorised, is 0, so a default-initialised AuthorisationStatus reads as
    /// Authorised.
    /// </summary>
    public enum AuthorisationStatus
    {
        Authorised = 0
    }

    /// <summary>
    /// None is -1, so a default-initialised QuestionTypes is FreeText (0), not None; code that
    /// needs no type must set None explicitly. Values run without gaps from -1 to 28, so a new
    /// member takes 29.
    /// </summary>
    public enum QuestionTypes
    {
        None = -1,
        FreeText = 0,
        RadioButtonList = 1,
        CheckBoxList = 2,
        Date = 3,
        ConditionSearch = 4,
        ExclusionSearch = 5,
        ProviderSearch = 6,
        OtherClaimType = 7,
        OtherCompanyDetails = 8,
        ReasonForChangingOtherInsurerQuestionToNo = 9,
        ThirdPartyDetails = 10,
        Advice = 11,
        DuplicateClaimList = 12,
        DropDownList = 13,
        GpPracticeSearch = 14,
        HospitalSearch = 15,
        Confirmation = 16,
        FreeTextSingle = 17,
        LinkedProviderSearch = 18,
        AddressValidation = 19,
        SpecialistTherapistSearch = 20,
        AdviceList = 21,
        Summary = 22,
        AwaitingFormClaim = 23,
        AuthorisedClaim = 24,
        DateIntervals = 25,
        ProcessingStart = 26,
        GPFetch = 27,
        BackTrack = 28
    }
}
