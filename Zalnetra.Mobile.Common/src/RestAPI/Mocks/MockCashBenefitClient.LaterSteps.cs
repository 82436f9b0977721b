/*
 * Serves fixed, canned replies for the later steps of a cash benefit claim: saving provider
 * details, loading and saving the declaration, the confirmation, step counts, important
 * information and the claim form download. Each method builds its payload either by passing an
 * embedded JSON string to the Deserialize helper or by constructing the DTO in code. It wraps the
 * payload in a ServiceStatusMessage with DidSucceed set to true and returns it as an already
 * completed task. The methods keep no state between calls, so callers may invoke them in any order
 * and get the same answer each time.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
  public partial class MockCashBenefitClient : BaseMockClient, ICashBenefitClient
  {
    public Task<ServiceStatusMessage<SaveProviderDetailsDto>> SaveProviderDetails(ProviderDetailsRequest content)
    {
      // The only field set here is nextStep, with the value "Declaration", which names the step
      // that LoadDeclaration and SaveDeclaration serve in this class.
      const string data =
        @"
{
  ""nextStep"": ""Declaration""
}
";

      var providerDetails = Deserialize<SaveProviderDetailsDto>(data);
      var status = new ServiceStatusMessage<SaveProviderDetailsDto> { DidSucceed = true, Entity = providerDetails, };
      // TaskCompletionSource with SetResult hands back a task that has already finished, so an
      // awaiting caller resumes straight away without any real asynchronous work.
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<SaveProviderDetailsDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }

    public Task<ServiceStatusMessage<DeclarationDto>> LoadDeclaration(DeclarationRequest content)
    {
      // Each entry pairs message text with a messageType, and every bracketed word in a message,
      // such as [guide], has a messageLinks entry whose placeholder matches it. The other entries
      // carry empty link lists, so the sample covers messages both with and without links.
      const string data =
        @"
{
  ""declarationMessages"": [
    {
      ""message"": ""Important:"",
      ""messageType"": 2,
      ""messageLinks"": []
    },
    {
      ""message"": ""Reimbursement of eligible claims is made to the Group Scheme Member's bank account."",
      ""messageType"": 0,
      ""messageLinks"": []
    },
    {
      ""message"": ""I declare that I:"",
      ""messageType"": 2,
      ""messageLinks"": []
    },
    {
      ""message"": ""Confirm that all information provided and any accompanying documentation, as required, is true and complete and understand that GALLATRO will rely upon the information when paying any benefit."",
      ""messageType"": 1,
      ""messageLinks"": []
    },
    {
      ""message"": ""Understand GALLATRO reserves the right to contact my treatment provider to verify my treatment dates and amounts."",
      ""messageType"": 1,
      ""messageLinks"": []
    },
    {
      ""message"": ""Have not and will not seek payment under an alternative cash plan/policy with GALLATRO or another health insurer or if payment is sought from an alternative cash plan/policy full details will be provided."",
      ""messageType"": 1,
      ""messageLinks"": []
    },
    {
      ""message"": ""Have read and understood the terms and conditions contained in the [guide] and [benefit-schedule]"",
      ""messageType"": 1,
      ""messageLinks"": [
        {
          ""placeholder"": ""guide"",
          ""displayMessage"": ""Guide"",
          ""linkType"": 1,
          ""link"": ""17705""
        },
        {
          ""placeholder"": ""benefit-schedule"",
          ""displayMessage"": ""Benefit Schedule"",
          ""linkType"": 1,
          ""link"": ""17706""
        }
      ]
    },
    {
      ""message"": ""Confirm I am a current employee or family member of an employee of Dorridor International Healthcare Limited (3)"",
      ""messageType"": 1,
      ""messageLinks"": []
    },
    {
      ""message"": ""Consent to GALLATRO processing personal data and data concerning health and contacting any medical practitioner or other person(s) concerned to provide any information that GALLATRO may require."",
      ""messageType"": 1,
      ""messageLinks"": []
    },
    {
      ""message"": ""Have read and agree with GALLATRO's [policy] and [fair-processing]"",
      ""messageType"": 1,
      ""messageLinks"": [
        {
          ""placeholder"": ""policy"",
          ""displayMessage"": ""Privacy Policy"",
          ""linkType"": 0,
          ""link"": ""https://test.gallatro.example/privacy-statement""
        },
        {
          ""placeholder"": ""fair-processing"",
          ""displayMessage"": ""Fair Processing Notice"",
          ""linkType"": 0,
          ""link"": ""https://test.gallatro.example/privacy-legal""
        }
      ]
    }
  ],
  ""confirmTheDeclarationText"": ""I confirm and agree to this declaration""
}
";

      var declarationDto = Deserialize<DeclarationDto>(data);
      // The reply is the same whatever the DeclarationRequest holds.
      var status = new ServiceStatusMessage<DeclarationDto> { DidSucceed = true, Entity = declarationDto };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<DeclarationDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }

    public Task<ServiceStatusMessage> SaveDeclaration(SaveDeclarationRequest content)
    {
      // A ServiceStatusMessage<DeclarationDto> can be passed where the plain ServiceStatusMessage
      // is expected, which shows the generic type derives from it. No Entity is set, so the saved
      // declaration is only reported as succeeding.
      var serviceStatus = new ServiceStatusMessage<DeclarationDto> { DidSucceed = true };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage>();
      taskCompletion.SetResult(serviceStatus);
      return taskCompletion.Task;
    }

    public Task<ServiceStatusMessage<ConfirmationDto>> Confirmation(ConfirmationRequest content)
    {
      // Of the four top-level sections, only claimProcessingInformation carries data.
      // headerMessage, claimNotProcessedInformation and claimProcessedInformation are explicitly
      // null, so this sample gives the processing case, with its claim form, postal contact lines
      // and checklist.
      const string data =
        @"
{
  ""headerMessage"": null,
  ""claimNotProcessedInformation"": null,
  ""claimProcessedInformation"": null,
  ""claimProcessingInformation"": {
    ""claimForm"": {
      ""id"": 952178593,
      ""headerMessage"": ""Download your claim form below:"",
      ""name"": ""Cash Benefit claim form""
    },
    ""contact"": {
      ""headerMessage"": ""Please sign and send your claim form with all original invoices and proof of payment to:"",
      ""addressLines"": [
        ""Freepost EXMP-LEAB-CDEF"",
        ""Express Claim Settlement"",
        ""Example Health Association"",
        ""Example House"",
        ""Sample Park Avenue"",
        ""Exampletown"",
        ""EX1 2AB""
      ]
    },
    ""headerMessage"": ""Your claim will be processed according to the terms and benefits available."",
    ""claimCheckListMessage"": ""Claim checklist"",
    ""checkMessages"": [
      ""Ensure the claim form is signed and dated."",
      ""Enclose all original invoices together with proof of payment(e.g.credit/debit card slip)."",
      ""Return the completed paperwork within 45 days or we will assume you no longer wish to proceed.""
    ],
    ""information"": ""Claims can be tracked on your Secure Online Account. Your claim reference number: FVSTVP""
  }
}
";

      var confirmation = Deserialize<ConfirmationDto>(data);
      var status = new ServiceStatusMessage<ConfirmationDto> { DidSucceed = true, Entity = confirmation };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<ConfirmationDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }

    public Task<ServiceStatusMessage<StepsDto>> LoadSteps(StepsRequest content)
    {
      const string data = @"";

      // Whatever Deserialize returns here is not assigned. The entity sent back is the StepsDto
      // built just below.
      Deserialize<StepsDto>(data);
      var status = new ServiceStatusMessage<StepsDto>
      {
        DidSucceed = true,
        Entity = new StepsDto
        {
          CurrentStepIndex = 0,
          TotalNumberOfSteps = 7
        }
      };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<StepsDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }

    public Task<ServiceStatusMessage<ImportantInformationDto>> LoadImportantInformation(int contractId)
    {
      const string data = "";

      // The entity is whatever Deserialize yields for this data. No other source feeds it, and
      // contractId plays no part in building it.
      var infoDto = Deserialize<ImportantInformationDto>(data);
      var status = new ServiceStatusMessage<ImportantInformationDto> { DidSucceed = true, Entity = infoDto };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<ImportantInformationDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }

    /// <summary>
    /// Answers with the embedded sample PDF as base64 text, named after the requested form.
    /// </summary>
    public Task<ServiceStatusMessage<ClaimFormDetailsDto>> DownloadClaimForm(DownloadClaimFromRequest content)
    {
      // The bytes are read fully into memory inside the using block, so the resource stream is
      // disposed before the base64 conversion runs.
      byte[] bytes;
      // The PDF is read as an embedded resource from the assembly that holds
      // MockCashBenefitClient. The name passed must match the resource's manifest name exactly.
      using (var stream = typeof(MockCashBenefitClient).GetTypeInfo().Assembly.GetManifestResourceStream("Zalnetra.Mobile.Common.PsychiatricSpecialistReport.pdf"))
      {
        bytes = stream.ToBytes();
      }

      // The null-conditional operator makes FileName null when content is null, while the body is
      // still returned. Base64 text grows by four characters for every three bytes, so a 3-byte
      // input becomes 4 characters.
      var formDto = new ClaimFormDetailsDto { FileName = content?.DocumentIdentifier, Bytes = Convert.ToBase64String(bytes) };
      var status = new ServiceStatusMessage<ClaimFormDetailsDto> { DidSucceed = true, Entity = formDto };
      var taskCompletion = new TaskCompletionSource<ServiceStatusMessage<ClaimFormDetailsDto>>();
      taskCompletion.SetResult(status);
      return taskCompletion.Task;
    }
  }
}
