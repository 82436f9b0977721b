/*
 * Declares policy, customer, claim and search calls, each awaitable and wrapped in
 * ServiceStatusMessage. Most loads key on an int contractId, customerId or policyId. The
 * SaveCustomer calls each take a typed update request and return a PendingChangeDto. Only
 * SaveFairProcessingNoticeCustomer and SaveFileUpload return no payload.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.StateMachine;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface IPolicyClient
    {
        /// <summary>
        /// Takes no arguments, unlike every other call here.
        /// </summary>
        Task<ServiceStatusMessage<List<LoginPolicyDto>>> LoadLoginPolicies();

        /// <summary>
        /// Keyed on policyId, as LoadFairProcessingNotice is, while the other customer loads key on
        /// customerId or contractId.
        /// </summary>
        Task<ServiceStatusMessage<List<CustomerDto>>> LoadLoginCustomers(int policyId);

        Task<ServiceStatusMessage<FairProcessingNoticeDto>> LoadFairProcessingNotice(int policyId);

        /// <summary>
        /// Takes the notice id itself, not a policy or customer id, and returns no payload.
        /// </summary>
        Task<ServiceStatusMessage> SaveFairProcessingNoticeCustomer(int fairProcessingNoticeId);

        Task<ServiceStatusMessage<CustomerMembershipdCardDto>> LoadCustomerMembershipCard(int contractId);

        /// <summary>
        /// Takes a CustomerDetailsRequest, the same request type that LoadCustomerClaims uses.
        /// </summary>
        Task<ServiceStatusMessage<PolicyCustomerDetailsDto>> LoadCustomerDetails(CustomerDetailsRequest content);

        Task<ServiceStatusMessage<EditPolicyCustomerDto>> LoadCustomerName(int customerId);

        Task<ServiceStatusMessage<EditPolicyCustomerDobDto>> LoadCustomerDateOfBirth(int customerId);

        Task<ServiceStatusMessage<EditContactDetailsDto>> LoadCustomerContactDetails(int customerId);

        Task<ServiceStatusMessage<EditCustomerAddressDto>> LoadCustomerAddress(int customerId);

        Task<ServiceStatusMessage<EditBankDetailsDto>> LoadCustomerClaimBankDetails(int customerId);

        Task<ServiceStatusMessage<EditGpPracticeDto>> LoadCustomerGpPractice(int customerId);

        /// <summary>
        /// Takes a bare postcode string rather than a request object, and returns one
        /// AddressSearchResultDto rather than a list.
        /// </summary>
        Task<ServiceStatusMessage<AddressSearchResultDto>> SearchAddress(string postcodeToSearch);

        Task<ServiceStatusMessage<List<GpPracticeSearchResultDto>>> SearchGpPractice(GpPracticeSearchRequest content);

        Task<ServiceStatusMessage<CustomerExclusionDto>> LoadCustomerExclusions(int contractId);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerName(CustomerNameUpdateRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerDateOfBirth(CustomerBirthdateUpdateRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerContactDetails(ContactDetailsUpdateRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerAddress(CustomerAddressUpdateRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerClaimBankDetails(BankDetailsUpdateRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerGpPractice(GpPracticeUpdateRequest content);

        Task<ServiceStatusMessage<List<CustomerClaimDto>>> LoadCustomerClaims(CustomerDetailsRequest content);

        Task<ServiceStatusMessage<ClaimDetailsDto>> LoadCustomerClaim(ClaimDetailsRequest content);

        Task<ServiceStatusMessage<List<CustomerInvoiceDto>>> LoadCustomerInvoices(ClaimInvoicesRequest content);

        Task<ServiceStatusMessage<InvoiceDetailsDto>> LoadCustomerInvoice(int invoiceId);

        Task<ServiceStatusMessage<ZalnetraClaimAvailableDto>> LoadZalnetraClaimAvailability(int contractId);

        Task<ServiceStatusMessage<List<ClaimConditionDto>>> SearchCondition(ConditionSearchRequest content);

        /// <summary>
        /// Both provider searches return List&lt;ClaimProviderDto&gt;, so a caller can handle
        /// either result the same way; they differ only in their request type.
        /// </summary>
        Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProvider(ProviderSearchRequest content);

        Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProviderES(ProviderEsSearchRequest content);

        /// <summary>
        /// Input and output are both StateMachineContextDto, so a returned context has the type the
        /// next call accepts.
        /// </summary>
        Task<ServiceStatusMessage<StateMachineContextDto>> LoadNextState(StateMachineContextDto content);

        Task<ServiceStatusMessage<MakeANewClaimAvailabilityDto>> GetMakeANewClaimAvailability(int contractId);

        Task<ServiceStatusMessage<List<BenefitAdviceTextDto>>> LoadCustomerBenefits(int contractId);

        Task<ServiceStatusMessage<List<StartWordingDto>>> StartClaim(int contractId);

        Task<ServiceStatusMessage<RemoteGpDetailDto>> LoadRemoteGpDetail(int contractId);

        Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadGpAppointmentDetail(int contractId);

        /// <summary>
        /// Returns GpAppointmentDetailDto for a contractId, exactly as LoadGpAppointmentDetail
        /// does.
        /// </summary>
        Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadMessageGpDetail(int contractId);

        /// <summary>
        /// Uses the qualified Entities.Upload.UploadFileDto, the payload type that
        /// IUploadClient.UploadFiles returns, and gets back no payload.
        /// </summary>
        Task<ServiceStatusMessage> SaveFileUpload(Entities.Upload.UploadFileDto content);
    }
}
