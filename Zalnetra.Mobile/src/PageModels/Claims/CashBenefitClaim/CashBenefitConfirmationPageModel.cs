/*
 * Drives the confirmation step of a cash benefit claim. Prepare stores the navigation parameter
 * and its authorisation flag. Initialize then fetches the confirmation for the claim and target
 * step, copies its header and information blocks into bound properties, and loads the step counts
 * for the progress bar. Both service calls go through the cash benefit client, with the busy
 * indicator shown across the whole load. The commands leave the flow for the claims tab, restart
 * it at the claimant info page, or download a claim form and show it in the PDF viewer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Confirmation;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;
using System.Windows.Input;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitConfirmationPageModel : BasePageModelProcess<CashBenefitParameter>
    {
        #region fields

        private readonly ICashBenefitClient _cashBenefitClient;
        private readonly ICommunicationClient _communicationClient;
        private CashBenefitParameter _cashBenefitParameter;
        private string _title;

        /// <summary>
        /// Three states: true and false give a green or red title, and null leaves it transparent.
        /// </summary>
        private bool? _claimWasAuthorised;
        private ClaimNotProcessedInformationDto _claimNotProcessedInformation;
        private ClaimProcessingInformationDto _claimProcessingInformation;
        private ClaimProcessedInformationDto _claimProcessedInformation;
        private IList<ConfirmationClaimFormDto> _claimForms;

        private string _headerMessage;

        #endregion fields

        #region ctor

        public CashBenefitConfirmationPageModel(
            IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient,
            ICommunicationClient communicationClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
            _communicationClient = communicationClient;
            IsBackArrowVisible = false;
            // Gives the field a non-null default until Prepare replaces it with the navigation
            // parameter.
            _cashBenefitParameter = new CashBenefitParameter();
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// Computed from ClaimWasAuthorised and not backed by a field, so its change is announced
        /// once, at the end of Init.
        /// </summary>
        public Color TitleBackgroudColor
        {
            get
            {
                var backroudColor = Color.Transparent;

                if (ClaimWasAuthorised.HasValue)
                {
                    if (ClaimWasAuthorised.Value)
                    {
                        backroudColor = ResourcesHelper.Greenfd8Color;
                    }
                    else
                    {
                        backroudColor = ResourcesHelper.RededfColor;
                    }
                }

                return backroudColor;
            }
        }

        public bool? ClaimWasAuthorised
        {
            get { return _claimWasAuthorised; }
            set { _claimWasAuthorised = value; RaisePropertyChanged("ClaimWasAuthorised"); }
        }

        public ClaimNotProcessedInformationDto ClaimNotProcessedInformation
        {
            get { return _claimNotProcessedInformation; }
            set { _claimNotProcessedInformation = value; RaisePropertyChanged("ClaimNotProcessedInformation"); }
        }

        public ClaimProcessingInformationDto ClaimProcessingInformation
        {
            get { return _claimProcessingInformation; }
            set { _claimProcessingInformation = value; RaisePropertyChanged("ClaimProcessingInformation"); }
        }

        public ClaimProcessedInformationDto ClaimProcessedInformation
        {
            get { return _claimProcessedInformation; }
            set { _claimProcessedInformation = value; RaisePropertyChanged("ClaimProcessedInformation"); }
        }

        public IList<ConfirmationClaimFormDto> ClaimForms
        {
            get { return _claimForms; }
            set { _claimForms = value; RaisePropertyChanged("ClaimForms"); }
        }

        public string HeaderMessage
        {
            get { return _headerMessage; }
            set { _headerMessage = value; RaisePropertyChanged("HeaderMessage"); }
        }
        #endregion properties


        #region init

        /// <summary>
        /// MvvmCross calls Prepare before Initialize, so Init reads the values stored here.
        /// </summary>
        public override void Prepare(CashBenefitParameter parameter)
        {
            base.Prepare(parameter);

            ClaimWasAuthorised = parameter.ClaimWasAuthorised;
            _cashBenefitParameter = parameter;
        }

        public override Task Initialize()
        {
            return Init();
        }

        private async Task Init()
        {
            await _BusyManager.SetBusy();
            // A missing ClaimId is sent to the service as 0.
            var claimId = _cashBenefitParameter.ClaimId.HasValue ? _cashBenefitParameter.ClaimId.Value : 0;

            var confirmation =
                await ConfirmationAsync(claimId, _cashBenefitParameter.TargetStep);

            // ConfirmationAsync returns null on failure, in which case the header and information
            // properties keep their current values but the steps are still loaded.
            if (confirmation != null)
            {
                HeaderMessage = confirmation.HeaderMessage;
                ClaimNotProcessedInformation = confirmation.ClaimNotProcessedInformation;
                ClaimProcessingInformation = confirmation.ClaimProcessingInformation;
                ClaimProcessedInformation = confirmation.ClaimProcessedInformation;

                // ClaimForms is set only when the processing block carries a form, and then holds
                // exactly that one form.
                if (ClaimProcessingInformation != null && ClaimProcessingInformation.ClaimForm != null)
                {
                    ClaimForms = new List<ConfirmationClaimFormDto> { ClaimProcessingInformation.ClaimForm };
                }
            }

            // Reads ContractId.Value, so ContractId must already hold a value when the page
            // initializes.
            var steps = await LoadStepsCashBenefitAsync(_cashBenefitClient,
           new StepsRequest
           {
               ContractId = ContractId.Value,
                ClaimContractId = _cashBenefitParameter.ClaimContractId,
                ClaimId = _cashBenefitParameter.ClaimId,
                CurrentStep = "Confirmation"
           });

            // When the steps call yields null, FullProgress and Progress keep their previous
            // values.
            if (steps != null)
            {
                FullProgress = steps.TotalNumberOfSteps;
                Progress = steps.CurrentStepIndex;
            }

            // Needed because setting ClaimWasAuthorised notifies only that property, not the
            // colour derived from it.
            await RaisePropertyChanged(nameof(TitleBackgroudColor));
            await _BusyManager.SetUnBusy();
        }

        #endregion init

        #region "Complete"

        private ICommand _completeCommand;

        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand = new Command(ExecuteCompleteCommand));

        private async void ExecuteCompleteCommand()
        {
            // Opens the tabbed menu with the tab for ClaimsPageModel selected.
            var commandParameter = new TabbedMenuParameter
            {
                SelectedType = typeof(ClaimsPageModel)
            };
            await _MvxNavigationService.Navigate<TabbedMenuPageModel, TabbedMenuParameter>(commandParameter);
        }

        #endregion

        #region "MakeAnotherClaim"

        private ICommand _makeAnotherClaimCommand;

        public ICommand MakeAnotherClaimCommand => _makeAnotherClaimCommand ?? (_makeAnotherClaimCommand = new Command(ExecuteMakeAnotherClaimCommand));

        private async void ExecuteMakeAnotherClaimCommand()
        {
            // Starts a new claim at the claimant info page without a parameter.
            await _MvxNavigationService.Navigate<CashBenefitClaimantInfoPageModel>();
        }

        #endregion

        #region "OpenForm"
        private ICommand _openFormCommand;

        public ICommand OpenFormCommand => _openFormCommand ?? (_openFormCommand = new Command<ConfirmationClaimFormDto>(ExecuteOpenFormCommand));

        /// <summary>
        /// DownloadDocumentAsync returns null on failure, and the viewer is then not opened.
        /// </summary>
        private async void ExecuteOpenFormCommand(ConfirmationClaimFormDto param)
        {
            // The form's Id is sent as the DocumentId of the download request.
            var result = await DownloadDocumentAsync(param.Id);

            if (result == null)
            {
                return;
            }

            // The form name gets a .pdf extension, so a form named ClaimForm is shown as
            // ClaimForm.pdf.
            var parameters = new DocumentParameter { FileName = param.Name+".pdf", ArrayBytes = result };

            await _MvxNavigationService.Navigate<Scheme.PdfViewerPageModel, DocumentParameter>(parameters);
        }
        #endregion

        /// <summary>
        /// Sends the claim id and step. On success it returns the response entity. Otherwise it
        /// runs the shared failed-request handling, logs the response message and returns null.
        /// </summary>
        private async Task<ConfirmationDto> ConfirmationAsync(int claimId, string step)
        {
            var request = new ConfirmationRequest
            {
                ClaimId = claimId,
                Step = step,
            };

            var response = await _cashBenefitClient.Confirmation(request);

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling ConfirmationAsync:{Message}", response.ResponseMessage);

            return null;
        }

        private async Task<byte[]> DownloadDocumentAsync(int documentId)
        {
            var requestData = new DocumentRequest
            {
                DocumentId = documentId
            };

            // The busy indicator wraps only the download call and is cleared before the result is
            // checked, so failure handling runs with it already hidden.
            await _BusyManager.SetBusy();

            var response = await  _communicationClient.DownloadDocument(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // The entity is the document's raw bytes, which ExecuteOpenFormCommand passes to
                // the PDF viewer.
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling DownloadDocument:{Message}", response.ResponseMessage);

            return null;
        }
    }
}
