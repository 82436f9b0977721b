/*
 * Exposes the policy service's endpoints as typed async methods, each of which makes one request
 * through the BaseRestClient helpers and returns what that helper gives back. Methods that take a
 * bare id wrap it in a small request object, and methods that take a request object serialize it
 * as given; both send the body as Json.NET text. Replies come back in a ServiceStatusMessage typed
 * to the expected DTO or list, except for two calls that use the payload-free MakePostRequest. The
 * class adds no fields of its own, so nothing here ties one call to another. The endpoint string
 * in each call, not the method name, selects the server action.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.StateMachine;
using Zalnetra.Mobile.Common.Entities.Upload;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    /// <summary>
    /// Each method follows the same pattern: build the JSON body, name the endpoint and await one
    /// base-class call. Adding an endpoint means repeating that pattern and adding the member to
    /// IPolicyClient.
    /// </summary>
    public class PolicyClient : BaseRestClient, IPolicyClient
    {
        /// <summary>
        /// This is the only per-instance setting: "policy" goes to the BaseRestClient constructor
        /// once, and every call below passes only the short endpoint name.
        /// </summary>
        public PolicyClient() : base("policy") { } 

        public async Task<ServiceStatusMessage<ZalnetraClaimAvailableDto>> LoadZalnetraClaimAvailability(int contractId)
        {
            // A bare id is never posted on its own. For example, contractId 42 becomes a
            // serialized ContractSpecificRequest with ContractId = 42, not the raw number.
            var content = JsonConvert.SerializeObject(new ContractSpecificRequest { ContractId = contractId });
            // Every request this class makes passes true as the final argument, and its effect is
            // handled inside BaseRestClient.
            return await MakePostRequestReturnObject<ZalnetraClaimAvailableDto>("loadZalnetraClaimAvailability", content, true);
        }

        public async Task<ServiceStatusMessage<EditCustomerAddressDto>> LoadCustomerAddress(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditCustomerAddressDto>("loadCustomerAddress", content, true);
        }

        public async Task<ServiceStatusMessage<ClaimDetailsDto>> LoadCustomerClaim(ClaimDetailsRequest content)
        {
            // The request object is serialized exactly as the caller built it, so any fields the
            // caller leaves at their defaults are sent unchanged.
            return await MakePostRequestReturnObject<ClaimDetailsDto>("loadCustomerClaim", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<EditBankDetailsDto>> LoadCustomerClaimBankDetails(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditBankDetailsDto>("loadCustomerClaimBankDetails", content, true);
        }

        public async Task<ServiceStatusMessage<List<CustomerClaimDto>>> LoadCustomerClaims(CustomerDetailsRequest content)
        {
            // The type argument tells the helper to deserialize a list of claims, so it must match
            // the shape the endpoint actually returns.
            return await MakePostRequestReturnObject<List<CustomerClaimDto>>("loadCustomerClaims", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<EditContactDetailsDto>> LoadCustomerContactDetails(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditContactDetailsDto>("loadCustomerContactDetails", content, true);
        }

        public async Task<ServiceStatusMessage<EditPolicyCustomerDobDto>> LoadCustomerDateOfBirth(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditPolicyCustomerDobDto>("loadCustomerDateOfBirth", content, true);
        }

        public async Task<ServiceStatusMessage<PolicyCustomerDetailsDto>> LoadCustomerDetails(CustomerDetailsRequest content)
        {
            return await MakePostRequestReturnObject<PolicyCustomerDetailsDto>("loadCustomerDetails", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<CustomerExclusionDto>> LoadCustomerExclusions(int contractId)
        {
            var content = JsonConvert.SerializeObject(new ContractSpecificRequest { ContractId = contractId });
            return await MakePostRequestReturnObject<CustomerExclusionDto>("loadCustomerExclusions", content, true);
        }

        public async Task<ServiceStatusMessage<EditGpPracticeDto>> LoadCustomerGpPractice(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditGpPracticeDto>("loadCustomerGpPractice", content, true);
        }

        public async Task<ServiceStatusMessage<InvoiceDetailsDto>> LoadCustomerInvoice(int invoiceId)
        {
            // Invoice lookups use their own request type instead of the customer or contract
            // wrappers, so the body carries an InvoiceId field.
            var content = JsonConvert.SerializeObject(new InvoiceDetailsRequest
            {
                InvoiceId = invoiceId
            });
            return await MakePostRequestReturnObject<InvoiceDetailsDto>("loadCustomerInvoice", content, true);
        }

        public async Task<ServiceStatusMessage<List<CustomerInvoiceDto>>> LoadCustomerInvoices(ClaimInvoicesRequest content)
        {
            return await MakePostRequestReturnObject<List<CustomerInvoiceDto>>("loadCustomerInvoices", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<CustomerMembershipdCardDto>> LoadCustomerMembershipCard(int contractId)
        {
            var content = JsonConvert.SerializeObject(new ContractSpecificRequest
            {
                ContractId = contractId
            });
            return await MakePostRequestReturnObject<CustomerMembershipdCardDto>("loadCustomerMembershipCard", content, true);
        }

        public async Task<ServiceStatusMessage<EditPolicyCustomerDto>> LoadCustomerName(int customerId)
        {
            var content = JsonConvert.SerializeObject(new CustomerSpecificRequest { CustomerId = customerId });
            return await MakePostRequestReturnObject<EditPolicyCustomerDto>("loadCustomerName", content, true);
        }

        public async Task<ServiceStatusMessage<FairProcessingNoticeDto>> LoadFairProcessingNotice(int policyId)
        {
            // This call is keyed by policy id, unlike the customer-keyed and contract-keyed loads
            // around it, so callers must supply a policy id here.
            var content = JsonConvert.SerializeObject(new PolicySpecificRequest { PolicyId = policyId });
            return await MakePostRequestReturnObject<FairProcessingNoticeDto>("loadFairProcessingNotice", content, true);
        }

        public async Task<ServiceStatusMessage<List<CustomerDto>>> LoadLoginCustomers(int policyId)
        {
            // This uses the same policy-id wrapper as the fair processing notice load, but the
            // reply is read as a list of customers.
            var content = JsonConvert.SerializeObject(new PolicySpecificRequest { PolicyId = policyId });
            return await MakePostRequestReturnObject<List<CustomerDto>>("loadLoginCustomers", content, true);
        }

        public async Task<ServiceStatusMessage<List<LoginPolicyDto>>> LoadLoginPolicies()
        {
            // This is the only GET in the class: no body is built and no parameter is taken.
            return await MakeGetRequestReturnObject<List<LoginPolicyDto>>("loadLoginPolicies", true);
        }

        public async Task<ServiceStatusMessage<StateMachineContextDto>> LoadNextState(StateMachineContextDto content)
        {
            // The same StateMachineContextDto type goes out and comes back, so a returned context
            // can be passed straight into the next call.
            return await MakePostRequestReturnObject<StateMachineContextDto>("loadNextState", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerAddress(CustomerAddressUpdateRequest content)
        {
            // Each Save method in this group expects a PendingChangeDto in reply rather than the
            // edited record itself.
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerAddress", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerClaimBankDetails(BankDetailsUpdateRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerClaimBankDetails", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerContactDetails(ContactDetailsUpdateRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerContactDetails", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerDateOfBirth(CustomerBirthdateUpdateRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerDateOfBirth", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerGpPractice(GpPracticeUpdateRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerGpPractice", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerName(CustomerNameUpdateRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("saveCustomerName", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage> SaveFairProcessingNoticeCustomer(int fairProcessingNoticeId)
        {
            var content = JsonConvert.SerializeObject(new FairProcessingNoticeSpecificRequest { FairProcessingNoticeId = fairProcessingNoticeId });
            // MakePostRequest returns a plain ServiceStatusMessage with no payload, so callers can
            // only inspect the status. SaveFileUpload at the end works the same way.
            return await MakePostRequest("saveFairProcessingNoticeCustomer", content, true);
        }

        public async Task<ServiceStatusMessage<AddressSearchResultDto>> SearchAddress(string postcodeToSearch)
        {
            // The postcode string is wrapped as given, and no trimming or formatting is applied
            // here.
            var content = JsonConvert.SerializeObject(new PostcodeSearchRequest { Postcode = postcodeToSearch });
            return await MakePostRequestReturnObject<AddressSearchResultDto>("searchAddress", content, true);
        }

        public async Task<ServiceStatusMessage<List<ClaimConditionDto>>> SearchCondition(ConditionSearchRequest content)
        {
            return await MakePostRequestReturnObject<List<ClaimConditionDto>>("searchCondition", JsonConvert.SerializeObject(content), true);
        }
         
        public async Task<ServiceStatusMessage<List<GpPracticeSearchResultDto>>> SearchGpPractice(GpPracticeSearchRequest content)
        {
            return await MakePostRequestReturnObject<List<GpPracticeSearchResultDto>>("searchGpPractice", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProvider(ProviderSearchRequest content)
        {
            return await MakePostRequestReturnObject<List<ClaimProviderDto>>("searchProvider", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProviderES(ProviderEsSearchRequest content)
        {
            // This returns the same result type as SearchProvider but takes a different request
            // type and posts to a different endpoint, so the two searches cannot stand in for each
            // other at the call site.
            return await MakePostRequestReturnObject<List<ClaimProviderDto>>("searchProviderES", JsonConvert.SerializeObject(content), true);
        }

        public async Task<ServiceStatusMessage<List<BenefitAdviceTextDto>>> LoadCustomerBenefits(int contractId)
        {
            var content = JsonConvert.SerializeObject(new ContractSpecificRequest { ContractId = contractId });
            return await MakePostRequestReturnObject<List<BenefitAdviceTextDto>>("loadCustomerBenefits", content, true);
        }

        public async Task<ServiceStatusMessage<List<StartWordingDto>>> StartClaim(int contractId)
        {
            // The contract id is wrapped in StartWordingRequest, and the reply is read as a list
            // of StartWordingDto.
            var content = JsonConvert.SerializeObject(new StartWordingRequest { ContractId = contractId });
            return await MakePostRequestReturnObject<List<StartWordingDto>>("startClaim", content, true);
        }

        public async Task<ServiceStatusMessage<RemoteGpDetailDto>> LoadRemoteGpDetail(int contractId)
        {
            var content = JsonConvert.SerializeObject(new RemoteGpDetailRequest { ContractId = contractId });
            return await MakePostRequestReturnObject<RemoteGpDetailDto>("loadRemoteGpDetail", content, true);
        }

        public async Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadGpAppointmentDetail(int contractId)
        {
            var content = JsonConvert.SerializeObject(new GpAppointmentDetailRequest { ContractId = contractId });
            // The endpoint name differs from the method name. LoadGpAppointmentDetail and
            // LoadMessageGpDetail share the same request and reply types and differ only in the
            // endpoint string.
            return await MakePostRequestReturnObject<GpAppointmentDetailDto>("loadRemoteGpAppointmentRequestDetail", content, true);
        }

        public async Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadMessageGpDetail(int contractId)
        {
            var content = JsonConvert.SerializeObject(new GpAppointmentDetailRequest { ContractId = contractId });
            // The two endpoint strings must stay distinct; if they matched, both methods would
            // fetch the same detail.
            return await MakePostRequestReturnObject<GpAppointmentDetailDto>("loadRemoteGpMessageDetail", content, true);
        }

        public async Task<ServiceStatusMessage<MakeANewClaimAvailabilityDto>> GetMakeANewClaimAvailability(int contractId)
        {
            var content = JsonConvert.SerializeObject(new MakeANewClaimAvailabilityRequest {ContractId = contractId});
            // Although it is named Get, this method posts a JSON body keyed by contract id, just
            // like the Load methods.
            return await MakePostRequestReturnObject<MakeANewClaimAvailabilityDto>("getMakeANewClaimAvailability", content, true);
        }

        public async Task<ServiceStatusMessage> SaveFileUpload(UploadFileDto content)
        {
            // The upload DTO is serialized whole into a single request body, and only a status
            // comes back.
            return await MakePostRequest("saveFileUpload", JsonConvert.SerializeObject(content), true);
        }
    }

}
