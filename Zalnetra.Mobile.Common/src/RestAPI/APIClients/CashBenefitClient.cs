/*
 * Every method here follows one pattern: it serializes a request object to JSON with Newtonsoft,
 * posts it to a fixed endpoint name through the base class's post helpers, and returns the base
 * class's ServiceStatusMessage unchanged. Methods that take only a contract id build their own
 * request model around it, while the rest post a request built by the caller. The client keeps no
 * state between calls, so it enforces no order among the load and save steps and any sequencing is
 * left to the caller and the server.
 */
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    public class CashBenefitClient : BaseRestClient, ICashBenefitClient
    {
        /// <summary>
        /// Hands the base class the name "cash-benefit"; all endpoint names below are passed to the
        /// base helpers relative to whatever that name selects there.
        /// </summary>
        public CashBenefitClient() : base("cash-benefit") { }

        /// <summary>
        /// Wraps the bare id in a ClaimantInfoRequest so the body is a JSON object rather than a
        /// number; contractId 42 becomes a request whose ContractId is 42.
        /// </summary>
        public async Task<ServiceStatusMessage<ClaimantInfoDto>> LoadClaimantInformation(int contractId)
        {
            var model = new ClaimantInfoRequest { ContractId = contractId };
            var requestJson = JsonConvert.SerializeObject(model);

            var response = await MakePostRequestReturnObject<ClaimantInfoDto>("loadClaimantInformation", requestJson);
            return response;
        }

        public async Task<ServiceStatusMessage<ImportantInformationDto>> LoadImportantInformation(int contractId)
        {
            var model       = new ImportantInformationRequest { ContractId = contractId };
            var requestJson = JsonConvert.SerializeObject(model);

            var response = await MakePostRequestReturnObject<ImportantInformationDto>("loadImportantInformation", requestJson);
            return response;
        }

        /// <summary>
        /// The caller builds the whole save request; the reply carries a TransactionDto rather than
        /// the claimant data that was sent.
        /// </summary>
        public async Task<ServiceStatusMessage<TransactionDto>> SaveClaimantInformation(SaveClaimantInfoRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<TransactionDto>("saveClaimantInformation", requestJson);
            return response;
        }

        /// <summary>
        /// Same contract-id wrapping as LoadClaimantInformation, but with a ClaimBankDetailsRequest
        /// posted to "loadClaimBankDetails".
        /// </summary>
        public async Task<ServiceStatusMessage<ClaimBankDetailsDto>> LoadClaimBankDetails(int contractId)
        {
            var model       = new ClaimBankDetailsRequest { ContractId = contractId };
            var requestJson = JsonConvert.SerializeObject(model);

            var response = await MakePostRequestReturnObject<ClaimBankDetailsDto>
                ("loadClaimBankDetails", requestJson);
            return response;
        }

        /// <summary>
        /// Saving bank details answers with a PendingChangeDto, the same result type the
        /// communication client's send methods use.
        /// </summary>
        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveClaimBankDetails
            (SaveClaimBankDetailsRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<PendingChangeDto>("saveClaimBankDetails", requestJson);
            return response;
        }

        public async Task<ServiceStatusMessage<AvailableBenefitsDto>> LoadAvailableBenefits(int contractId)
        {
            var model       = new AvailableBenefitsRequest { ContractId = contractId };
            var requestJson = JsonConvert.SerializeObject(model);

            var response = await MakePostRequestReturnObject<AvailableBenefitsDto>("loadAvailableBenefits", requestJson);
            return response;
        }

        /// <summary>
        /// Unlike the contract-id loaders, this question is loaded from a full request built by the
        /// caller.
        /// </summary>
        public async Task<ServiceStatusMessage<DentalPrivateVsNhsQuestionDto>> LoadDentalPrivateVsNhsQuestion
            (DentalPrivateVsNhsQuestionRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);

            var response = await MakePostRequestReturnObject<DentalPrivateVsNhsQuestionDto>("loadDentalPrivateVsNhsQuestion", requestJson);
            return response;
        }

        public async Task<ServiceStatusMessage<CashBenefitClaimDetailsDto>> LoadCashBenefit(ClaimDetailsRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<CashBenefitClaimDetailsDto>("loadCashBenefit", requestJson);
            return response;
        }

        /// <summary>
        /// The typed result is a CashBenefitSaveClaimDto; failure is reported through the returned
        /// ServiceStatusMessage rather than by this method.
        /// </summary>
        public async Task<ServiceStatusMessage<CashBenefitSaveClaimDto>> SaveClaim(SaveClaimRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<CashBenefitSaveClaimDto>("saveClaim", requestJson);
            return response;
        }

        /// <summary>
        /// Posts to the "rules" endpoint; the method name matches the endpoint rather than
        /// following the Load/Save naming of the others.
        /// </summary>
        public async Task<ServiceStatusMessage<RulesDto>> Rules(RuleRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<RulesDto>("rules", requestJson);
            return response;
        }

        /// <summary>
        /// The form details come back as a deserialized object, not as raw bytes.
        /// </summary>
        public async Task<ServiceStatusMessage<ClaimFormDetailsDto>> DownloadClaimForm(DownloadClaimFromRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<ClaimFormDetailsDto>("downloadClaimForm", requestJson);
            return response;
        }

        public async Task<ServiceStatusMessage<SaveProviderDetailsDto>> SaveProviderDetails
            (ProviderDetailsRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);

            var response = await MakePostRequestReturnObject<SaveProviderDetailsDto>("saveProviderDetails", requestJson);
            return response;
        }

        public async Task<ServiceStatusMessage<DeclarationDto>> LoadDeclaration(DeclarationRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<DeclarationDto>("loadDeclaration", requestJson);
            return response;
        }

        /// <summary>
        /// The only call here that uses MakePostRequest, so the result is the non-generic
        /// ServiceStatusMessage and carries no entity, only the outcome.
        /// </summary>
        public async Task<ServiceStatusMessage> SaveDeclaration(SaveDeclarationRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequest("saveDeclaration", requestJson);
            return response;
        }

        /// <summary>
        /// Same serialize-and-post path as the loaders, typed to ConfirmationDto from the
        /// Confirmation response namespace.
        /// </summary>
        public async Task<ServiceStatusMessage<ConfirmationDto>> Confirmation(ConfirmationRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<ConfirmationDto>("confirmation", requestJson);
            return response;
        }

        /// <summary>
        /// Posts to "loadSteps" and returns the StepsDto entity from the base helper.
        /// </summary>
        public async Task<ServiceStatusMessage<StepsDto>> LoadSteps(StepsRequest content)
        {
            var requestJson = JsonConvert.SerializeObject(content);
            var response    = await MakePostRequestReturnObject<StepsDto>("loadSteps", requestJson);
            return response;
        }
    }
}
