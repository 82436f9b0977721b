/*
 * Drives the claimant-information step at the start of a cash benefit claim. The constructor
 * creates a session id, and Init loads the claimant text and family members, preselects the first
 * member and reports the "Information" step. Next saves the chosen member to get a transaction id,
 * loads bank details and important information, and then routes the claim. It goes to the
 * important-information page if there are messages; otherwise it goes to available benefits or
 * bank details, depending on SkipClaimPaymentStep. The session id, transaction id, chosen contract
 * and bank details travel forward in the navigation parameter.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Base;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitClaimantInfoPageModel : BasePageModelProcess
    {
        private readonly ICashBenefitClient _cashBenefitClient;

        private CashBenefitParameter _cashBenefitParameter;
        private string _importantInformation;
        private string _errorMsg;
        /// <summary>
        /// True only when more than one family member is offered, so a single member cannot be
        /// changed.
        /// </summary>
        private bool _isSelectMembersEnable;
        private bool _loadedData;
        private FamilyMembersDto[] _familyMembersSource;
        private FamilyMembersDto _selectedFamilyMembers;

        public CashBenefitClaimantInfoPageModel(IMvxNavigationService navigationService, ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;

            _cashBenefitClient = cashBenefitClient;

            _cashBenefitParameter = new CashBenefitParameter();
            // A new session id is made for each instance of this page model, and it is carried in
            // the parameters of every later step.
            _cashBenefitParameter.SessionId = GenerateSessionId();
        }

        #region Properties
        public string ImportantInformation
        {
            get => _importantInformation;
            set
            {
                _importantInformation = value;
                RaisePropertyChanged(nameof(ImportantInformation));
            }
        }

        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                _errorMsg = value;
                RaisePropertyChanged(nameof(ErrorMsg));
            }
        }

        public bool IsSelectMembersEnable
        {
            get => _isSelectMembersEnable;
            set
            {
                _isSelectMembersEnable = value;
                RaisePropertyChanged(nameof(IsSelectMembersEnable));
            }
        }

        public FamilyMembersDto[] FamilyMembersSource
        {
            get => _familyMembersSource;
            set
            {
                _familyMembersSource = value;
                RaisePropertyChanged(nameof(FamilyMembersSource));
            }
        }

        public FamilyMembersDto SelectedFamilyMembers
        {
            get => _selectedFamilyMembers;
            set
            {
                _selectedFamilyMembers = value;
                // Picking a member clears the required-selection error set by Next.
                ErrorMsg = null;
                RaisePropertyChanged(nameof(SelectedFamilyMembers));
            }
        }
        #endregion Properties

        #region Commands

        public ICommand NextCommand { get => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand)); }
        private ICommand _nextCommand;
        private async void ExecuteNextCommand()
        {
            // With no member chosen, nothing is called and the required error is shown instead.
            if(SelectedFamilyMembers != null)
            {
                // Busy is set around the whole save, load and navigate sequence and cleared at the
                // end. The save helper also sets and clears busy itself.
                await _BusyManager.SetBusy();

                var selectedContractId = SelectedFamilyMembers.ContractId;

                // A null result means the save failed and was already handled, so the page stays
                // put and only busy is cleared.
                var transactionResponse = await SaveClaimantInformationAsync(selectedContractId, _cashBenefitParameter.SessionId);
                if (transactionResponse != null)
                {
                    _cashBenefitParameter.TransactionId = transactionResponse.TransactionId;

                    // Bank details are loaded for the page's own ContractId, while important
                    // information below uses the chosen member's contract.
                    var bankDetails = await LoadClaimBankDetaisAsync(ContractId.Value);

                    // Bank details may be null here. The bank-details page then fills no fields.
                    var param = new CashBenefitParameter<ClaimBankDetailsDto>
                    {
                        SessionId = _cashBenefitParameter.SessionId,
                        TransactionId = _cashBenefitParameter.TransactionId,
                        ClaimContractId = selectedContractId,
                        Data = bankDetails
                    };

                    var importantInformation = await LoadImportantInformationAsync(selectedContractId);
                    if(importantInformation != null)
                    {
                        var messages = importantInformation.Messages;
                        if(messages != null && messages.Any())
                        {
                            param.ImportantInfo = messages.ToArray();
                        }
                    }

                    // Important information wins over the bank-details routing. If there are no
                    // messages and bank details are null, no navigation happens.
                    if (param.ImportantInfo != null && param.ImportantInfo.Any())
                    {
                        await _MvxNavigationService.Navigate<CashBenefitImportantInfoPageModel, CashBenefitParameter<ClaimBankDetailsDto>>(param);
                    }
                    else if (bankDetails != null)
                    {
                        // When the service marks the payment step as skippable, the bank-details
                        // page is bypassed.
                        if (bankDetails.SkipClaimPaymentStep)
                            await _MvxNavigationService.Navigate<CashBenefitAvailableBenefitsPageModel, CashBenefitParameter>(param);
                        else
                            await _MvxNavigationService.Navigate<CashBenefitBankDetailsPageModel, CashBenefitParameter<ClaimBankDetailsDto>>(param);
                    }
                }
                await _BusyManager.SetUnBusy();
            }
            else
            {
                ErrorMsg = ERROR_REQUIRED;
            }
        }

        #endregion Commands

        #region Inherited

        public override Task Initialize()
        {
            return Init();
        }

        async Task Init()
        {
            // Without a ContractId nothing is loaded, and the member list stays empty.
            if(ContractId.HasValue)
            {
                ClaimantInfoDto claimantInfo;
                // With ConfigureAwait(false), the code after this await is not sent back to the
                // captured context, so the property updates below may run off the UI thread.
                claimantInfo = await LoadClaimantInformationAsync(ContractId.Value).ConfigureAwait(false);

                await _BusyManager.SetBusy();

                if (claimantInfo != null)
                {
                    ImportantInformation = claimantInfo.ImportantInformation;
                    FamilyMembersSource = claimantInfo.FamilyMembers?.ToArray();
                    // The first member is preselected, so Next can proceed at once when there is
                    // only one member.
                    SelectedFamilyMembers = FamilyMembersSource?.FirstOrDefault();
                    IsSelectMembersEnable = FamilyMembersSource != null && FamilyMembersSource.Length > 1;

                    if (!IsSelectMembersEnable)
                        SelectedFamilyMembers = FamilyMembersSource?.FirstOrDefault();
                }

                // Reports this page as the "Information" step. No claim ids are sent because none
                // exist before Next saves the claimant.
                var stepsResponse = await LoadStepsCashBenefitAsync(_cashBenefitClient, new StepsRequest
                {
                    ContractId = ContractId.Value,
                    CurrentStep = "Information"
                }).ConfigureAwait(false);

                if (stepsResponse != null)
                {
                    FullProgress = stepsResponse.TotalNumberOfSteps;
                    Progress = stepsResponse.CurrentStepIndex;
                }

                await _BusyManager.SetUnBusy();
            }
        }
        #endregion Inherited

        #region Service Request
        /// <summary>
        /// Wraps the load in busy state and returns null after handling and logging a failed
        /// response.
        /// </summary>
        private async Task<ClaimantInfoDto> LoadClaimantInformationAsync(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _cashBenefitClient.LoadClaimantInformation(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadClaimantInformation:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Builds the request from the chosen contract and this page's session id. The returned
        /// TransactionId is what later steps send back.
        /// </summary>
        private async Task<TransactionDto> SaveClaimantInformationAsync(int contractId, string sessionId)
        {
            await _BusyManager.SetBusy();

            var request = new SaveClaimantInfoRequest
            {
                ContractId = contractId,
                SessionId = sessionId
            };

            var response = await _cashBenefitClient.SaveClaimantInformation(request);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SaveClaimantInformation:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Unlike the other helpers, this one and LoadImportantInformationAsync do not touch busy
        /// state; they rely on the busy state Next sets around them.
        /// </summary>
        private async Task<ClaimBankDetailsDto> LoadClaimBankDetaisAsync(int contractId)
        {
            var response = await _cashBenefitClient.LoadClaimBankDetails(contractId);

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadClaimBankDetails:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task<ImportantInformationDto> LoadImportantInformationAsync(int contractId)
        {
            var response = await _cashBenefitClient.LoadImportantInformation(contractId);

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadImportantInformation:{Message}", response.ResponseMessage);
            return null;
        }

        #endregion Service Request

        #region Private Methods
        /// <summary>
        /// The default GUID text has 36 characters including 4 dashes. Removing the dashes leaves
        /// 32 hexadecimal digits.
        /// </summary>
        static string GenerateSessionId()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }
        #endregion Private Methods
    }
}
