/*
 * Serves the cash-benefit claim calls of ICashBenefitClient from fixed JSON literals. Each method
 * turns its literal into an object with the inherited Deserialize<T>, wraps it in a
 * ServiceStatusMessage with DidSucceed set to true, and returns it as a task that is already
 * complete. The step names in the payloads link into one claim path: LoadAvailableBenefits offers
 * benefits whose targetStep is DentalPrivateVsNhsQuestion; that question's NHS option, id 99,
 * targets NhsDentalTreatment; LoadCashBenefit returns benefit 99; and SaveClaim answers with
 * nextStep Rules, which the Rules method serves. The class has no fields, so calls share no state
 * and may come in any order.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public partial class MockCashBenefitClient : BaseMockClient, ICashBenefitClient
    {
        /// <summary>
        /// Does no setup of its own, because every response is built fresh inside each call.
        /// </summary>
        public MockCashBenefitClient()
        {
        }

        public Task<ServiceStatusMessage<ClaimantInfoDto>> LoadClaimantInformation(int contractId)
        {
            // This is a verbatim string, so each doubled quote stands for one JSON quote
            // character. Each family member carries a contractId of the same int form that the
            // contractId-taking loaders in this class accept.
            var json = @"
{
  ""importantInformation"": ""Only your details and family members under the age of 16 can be selected. Any members over 16 will need to register in their own right for access to the website."",
  ""messages"": [
    ""You can only claim for eligible treatment that you have received - not future treatment."",
    ""We will require the dates of treatment, the amounts paid and details of the treatment provider."",
    ""A pre-populated claim form may be generated at the end of this process for you to print and return. Please attach your invoices and proof of payment(e.g., a credit card slip) as without this we are unable to proceed with your claim.""
  ],
  ""familyMembers"": [
    {
      ""contractId"": 15036091,
      ""name"": ""Mr Firstname TestfiveSU""
    },
    {
      ""contractId"": 15036116,
      ""name"": ""Mr Firstname TestfiveSO1""
    },
    {
      ""contractId"": 15036121,
      ""name"": ""Mr Firstname TestfiveSO2""
    }
  ]
}
            ";

            // The method is not async and deserializes before any task exists, so a literal that
            // fails to parse throws straight out of the call rather than coming back as a faulted
            // task.
            var claimant = Deserialize<ClaimantInfoDto>(json);
            // Only DidSucceed and Entity are set, and every other ServiceStatusMessage member
            // keeps its default; no method in this class produces a response with DidSucceed
            // false.
            var serviceStatusMessage = new ServiceStatusMessage<ClaimantInfoDto>() { DidSucceed = true, Entity = claimant };

            // SetResult completes the task before it is returned, so an awaiting caller resumes at
            // once on its own thread without waiting for any I/O.
            var completionSource = new TaskCompletionSource<ServiceStatusMessage<ClaimantInfoDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<TransactionDto>> SaveClaimantInformation(SaveClaimantInfoRequest content)
        {
            // The transactionId is the only member in this payload, and each call returns the same
            // value.
            var json = @"
{
  ""transactionId"": ""46fc0d82-e344-4dc5-9af6-0ba0467097de""
}
            ";

            var transaction = Deserialize<TransactionDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<TransactionDto>() { DidSucceed = true, Entity = transaction };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<TransactionDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<ClaimBankDetailsDto>> LoadClaimBankDetails(int contractId)
        {
            // The account number arrives already masked. The list
            // bankAccountDetailsMissingAndCannotBeAddedMessages is empty, canChangePaymentDetails
            // is true and skipClaimPaymentStep is false, so the payload describes details that
            // exist and may be changed.
            var json = @"
{
  ""payablesDetails"": {
    ""accountNumber"": ""****5677"",
    ""sortcode"": ""00-00-04"",
    ""accountName"": ""Mr Test CashBenefit""
  },
  ""speedyOfPaymenyMessage"": ""To ensure the speedy payment of claims, these are paid directly into your bank account."",
  ""updateBankDetailsMessage"": ""Please update your bank account details"",
  ""bankAccountDetailsMissingAndCannotBeAddedMessages"": [],
  ""areTheAboveBankAccounDetailsCorrectMessage"": ""Are the bank account details above correct?"",
  ""canChangePaymentDetails"": true,
  ""skipClaimPaymentStep"": false
}
";

            var bankDetails = Deserialize<ClaimBankDetailsDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<ClaimBankDetailsDto>() { DidSucceed = true, Entity = bankDetails };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<ClaimBankDetailsDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<PendingChangeDto>> SaveClaimBankDetails(SaveClaimBankDetailsRequest content)
        {
            // The null message deserializes to a null reference even though success is true, so
            // code reading this entity must allow for a missing message on success.
            var json = @"
{
  ""success"": true,
  ""message"": null
}
";

            var pendingChange = Deserialize<PendingChangeDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<PendingChangeDto>() { DidSucceed = true, Entity = pendingChange };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<AvailableBenefitsDto>> LoadAvailableBenefits(int contractId)
        {
            // Both benefits route to the same targetStep, DentalPrivateVsNhsQuestion, although
            // their ids differ (0 and 39). Each claimForms entry pairs a documentIdentifier file
            // name with a separate displayText.
            var json = @"
{
  ""benefits"": [
    {
      ""id"": 0,
      ""name"": ""General Dental"",
      ""targetStep"": ""DentalPrivateVsNhsQuestion""
    },
    {
      ""id"": 39,
      ""name"": ""Dental Emergencies"",
      ""targetStep"": ""DentalPrivateVsNhsQuestion""
    }
  ],
  ""claimForms"": [
    {
      ""documentIdentifier"": ""181185 Dorridor UK Dental Claim Form.pdf"",
      ""displayText"": ""Dorridor UK Dental Claim Form""
    }
  ],
  ""customerName"": ""Mr Test CashBenefit"",
  ""phoneNumber"": ""01632 960000"",
  ""openingHours"": ""Monday - Friday 8am - 7pm, Saturday 9am - 12pm""
}
";

            var availableBenefits = Deserialize<AvailableBenefitsDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<AvailableBenefitsDto>() { DidSucceed = true, Entity = availableBenefits };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<AvailableBenefitsDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<DentalPrivateVsNhsQuestionDto>> LoadDentalPrivateVsNhsQuestion(DentalPrivateVsNhsQuestionRequest content)
        {
            // Each target benefit names the step that comes next. Id 99 leads to
            // NhsDentalTreatment, the benefit that LoadCashBenefit returns. Id 39 leads to
            // DentalEmergencies and reuses the id of the Dental Emergencies entry from
            // LoadAvailableBenefits. The literal ends on its closing brace with no trailing
            // whitespace, which makes no difference to parsing.
            var json = @"
{
  ""questionText"": ""Was your treatment performed on the NHS or Privately?"",
  ""targetBenefits"": [
    {
      ""id"": 99,
      ""name"": ""NHS"",
      ""targetStep"": ""NhsDentalTreatment""
    },
    {
      ""id"": 39,
      ""name"": ""Private"",
      ""targetStep"": ""DentalEmergencies""
    }
  ]
}";

            var question = Deserialize<DentalPrivateVsNhsQuestionDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<DentalPrivateVsNhsQuestionDto>() { DidSucceed = true, Entity = question };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<DentalPrivateVsNhsQuestionDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<CashBenefitClaimDetailsDto>> LoadCashBenefit(ClaimDetailsRequest content)
        {
            // The field availableItems offers four items keyed by id (150, 151, 152 and 208). In
            // information.lines a bold heading and the plain line after it share one lineIndex;
            // for example, the Band 1 heading and its description both carry lineIndex 1, so
            // grouping by lineIndex pairs each heading with its text. The last heading, at index
            // 4, has no text line after it. The field extraQuestion is null and itemQuestions is
            // empty, so this benefit asks nothing beyond items, dates and amounts.
            var json = @"
{
  ""benefitId"": 99,
  ""benefitName"": ""NHS Dental Treatment"",
  ""text"": ""Please provide details of the Dental Treatment for which you are claiming"",
  ""headingMessage"": ""NHS Dental Treatment"",
  ""title"": ""NHS Dental Treatment"",
  ""amountText"": ""Amount"",
  ""treatmentDateText"": ""Treatment Date"",
  ""benefitStartDate"": ""2019-09-01T00:00:00"",
  ""availableItems"": [
    {
      ""id"": 150,
      ""description"": ""Band 1""
    },
    {
      ""id"": 151,
      ""description"": ""Band 2""
    },
    {
      ""id"": 152,
      ""description"": ""Band 3""
    },
    {
      ""id"": 208,
      ""description"": ""Scotland/Northern Ireland NHS fees""
    }
  ],
  ""extraQuestion"": null,
  ""itemQuestions"": [],
  ""information"": {
    ""lines"": [
      {
        ""message"": ""NHS treatment bands"",
        ""isBold"": true,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 0
      },
      {
        ""message"": ""Band 1"",
        ""isBold"": true,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 1
      },
      {
        ""message"": "": Examination, diagnosis (x-rays), advice, scale and polish - up to £ 22.70"",
        ""isBold"": false,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 1
      },
      {
        ""message"": ""Band 2"",
        ""isBold"": true,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 2
      },
      {
        ""message"": "": Everything listed in Band 1 plus fillings, root canal work or removal of one or more teeth - up to £ 62.10"",
        ""isBold"": false,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 2
      },
      {
        ""message"": ""Band 3"",
        ""isBold"": true,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 3
      },
      {
        ""message"": "": Everything listed in Bands 1 and 2 plus crowns, dentures and bridges - up to £ 269.30"",
        ""isBold"": false,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 3
      },
      {
        ""message"": ""Scotland/Northern Ireland fees"",
        ""isBold"": true,
        ""isTelephoneNumber"": false,
        ""lineIndex"": 4
      }
    ]
  },
  ""fraudWarningText"": ""Please note GALLATRO reserves the right to request original invoices and proof of payment at any time and therefore you should keep them for at least 6 months.We may contact your treatment provider to verify treatment, dates and costs incurred to prevent fraud.""
}
";

            // The object graph is nested, with lists of items and lines, but it still deserializes
            // in one call before the response is wrapped.
            var claimDetails = Deserialize<CashBenefitClaimDetailsDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<CashBenefitClaimDetailsDto>() { DidSucceed = true, Entity = claimDetails };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<CashBenefitClaimDetailsDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<CashBenefitSaveClaimDto>> SaveClaim(SaveClaimRequest content)
        {
            // Unlike the other payloads, this is a regular string literal, so its quotes are
            // escaped with backslashes. Its nextStep value, Rules, names the step that the Rules
            // method serves, and claimId is the only other member.
            var json = "{\"claimId\":922077440,\"nextStep\":\"Rules\"}";

            var savedClaim = Deserialize<CashBenefitSaveClaimDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<CashBenefitSaveClaimDto>() { DidSucceed = true, Entity = savedClaim };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<CashBenefitSaveClaimDto>>();
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }

        public Task<ServiceStatusMessage<RulesDto>> Rules(RuleRequest content)
        {
            // The failedRules object has a null notAbleToProvideBenefitText and an empty
            // selectedItems array, and the single valid line has an empty failedRules list, so no
            // rule is reported as failing. The field claimWasAuthorised is false and
            // allowReceiptsUpload is true. The remaining strings are the wording for uploading or
            // skipping receipts.
            var json = @"{
  ""dateField"": ""Treatment Date"",
  ""amountField"": ""Amount"",
  ""failedRules"": {
    ""notAbleToProvideBenefitText"": null,
    ""selectedItems"": []
  },
  ""validLines"": [
    {
      ""receiptOrTreatmentDate"": ""2021-04-21T00:00:00Z"",
      ""amount"": 5555,
      ""description"": ""Contact Lenses"",
      ""failedRules"": []
    }
  ],
  ""claimWasAuthorised"": false,
  ""submitInvoiceWording"": null,
  ""skippedReceiptUploadWording"": ""We will still require a copy of your receipts to assess your claim. Are you sure you wish to skip this step and send these by post or email?"",
  ""takePhotoWording"": ""Take photo"",
  ""selectFromWording"": ""Select from Photos/Files"",
  ""allowReceiptsUpload"": true
}";

            // The dateField and amountField strings match the treatmentDateText and amountText
            // labels in the LoadCashBenefit payload, "Treatment Date" and "Amount".
            var rules = Deserialize<RulesDto>(json);
            var serviceStatusMessage = new ServiceStatusMessage<RulesDto>() { DidSucceed = true, Entity = rules };

            var completionSource = new TaskCompletionSource<ServiceStatusMessage<RulesDto>>();
            // Once SetResult has run, the task is in the RanToCompletion state, so await, Result
            // and continuations all see the rules entity at once.
            completionSource.SetResult(serviceStatusMessage);
            return completionSource.Task;
        }
    }
}
