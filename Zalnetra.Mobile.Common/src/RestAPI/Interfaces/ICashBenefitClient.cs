/*
 * Declares the cash benefit claim calls, all awaitable and wrapped in ServiceStatusMessage. The
 * loads of claimant information, important information, bank details and available benefits key on
 * an int contractId, while the remaining calls send a request object. The saves return a
 * transaction, a pending change or another payload type, and SaveDeclaration alone returns a
 * ServiceStatusMessage with no payload.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface ICashBenefitClient
    {
        Task<ServiceStatusMessage<ClaimantInfoDto>> LoadClaimantInformation(int contractId);

        Task<ServiceStatusMessage<ImportantInformationDto>> LoadImportantInformation(int contractId);

        /// <summary>
        /// Returns a TransactionDto, unlike SaveClaimBankDetails, which returns a PendingChangeDto.
        /// </summary>
        Task<ServiceStatusMessage<TransactionDto>> SaveClaimantInformation(SaveClaimantInfoRequest content);

        Task<ServiceStatusMessage<ClaimBankDetailsDto>> LoadClaimBankDetails(int contractId);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveClaimBankDetails(SaveClaimBankDetailsRequest content);

        Task<ServiceStatusMessage<AvailableBenefitsDto>> LoadAvailableBenefits(int contractId);

        Task<ServiceStatusMessage<DentalPrivateVsNhsQuestionDto>> LoadDentalPrivateVsNhsQuestion(DentalPrivateVsNhsQuestionRequest content);

        Task<ServiceStatusMessage<CashBenefitClaimDetailsDto>> LoadCashBenefit(ClaimDetailsRequest content);

        Task<ServiceStatusMessage<CashBenefitSaveClaimDto>> SaveClaim(SaveClaimRequest content);

        Task<ServiceStatusMessage<RulesDto>> Rules(RuleRequest content);

        /// <summary>
        /// Returns a ClaimFormDetailsDto, not the raw byte array that the communication downloads
        /// return.
        /// </summary>
        Task<ServiceStatusMessage<ClaimFormDetailsDto>> DownloadClaimForm(DownloadClaimFromRequest content);

        Task<ServiceStatusMessage<SaveProviderDetailsDto>> SaveProviderDetails(ProviderDetailsRequest content);

        Task<ServiceStatusMessage<DeclarationDto>> LoadDeclaration(DeclarationRequest content);

        Task<ServiceStatusMessage> SaveDeclaration(SaveDeclarationRequest content);

        Task<ServiceStatusMessage<ConfirmationDto>> Confirmation(ConfirmationRequest content);

        Task<ServiceStatusMessage<StepsDto>> LoadSteps(StepsRequest content);
    }
}
