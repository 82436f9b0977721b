/*
 * Drives the cash benefit step that lists the benefits a claim contract can claim, or offers
 * downloadable claim forms when it has none. Prepare stores the navigation parameter, then
 * Initialize loads the benefits, the forms and the step progress through the cash benefit client.
 * One parameter object is shared by every command. Selecting a benefit fills in BenefitId and
 * TargetStep and routes to the dental page or the claim details page. Opening a form fetches it
 * and shows it as a PDF, then reveals Next, which routes to confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Scheme;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitAvailableBenefitsPageModel : BasePageModelProcess<CashBenefitParameter>
    {
        private readonly ICashBenefitClient _cashBenefitClient;
        /// <summary>
        /// Starts as an empty parameter so the commands have an object to fill even before Prepare
        /// runs; Prepare replaces it with the one passed in navigation.
        /// </summary>
        private CashBenefitParameter _cashBenefitParameter;
        private IList<ClaimFormDto> _claimForms;
        private IList<BenefitDto> _benefits;
        private bool _isClaimFormDownload;
        private bool _isNextVisible;
        /// <summary>
        /// Holds the prompt supplied by the server, kept apart so IsClaimFormDownload can fall back
        /// to it when the page is not in download mode.
        /// </summary>
        private string _pleaseSelectTheAppropiateClaimFormText;

        public CashBenefitAvailableBenefitsPageModel(IMvxNavigationService navigationService, ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            IsBackArrowVisible = false;
            _cashBenefitClient = cashBenefitClient;
            _cashBenefitParameter = new CashBenefitParameter();
        }

        public bool IsClaimFormDownload
        {
            get => _isClaimFormDownload;
            set
            {
                _isClaimFormDownload = value;
                // In download mode a fixed prompt is shown, otherwise the stored server text; if
                // that text has not been loaded yet, the message becomes null.
                PleaseSelectMessageForms = _isClaimFormDownload ? "Please select the appropriate claim form below:" : PleaseSelectTheAppropiateClaimFormText;
                this.RaisePropertyChanged(nameof(this.IsClaimFormDownload));
            }
        }

        public bool IsNextVisible
        {
            get => _isNextVisible;
            set
            {
                _isNextVisible = value;
                this.RaisePropertyChanged(nameof(this.IsNextVisible));
            }
        }

        public IList<BenefitDto> Benefits
        {
            get => _benefits;
            set
            {
                _benefits = value;
                this.RaisePropertyChanged(nameof(Benefits));
            }
        }

        public IList<ClaimFormDto> ClaimForms
        {
            get => _claimForms;
            set
            {
                _claimForms = value;
                this.RaisePropertyChanged(nameof(this.ClaimForms));
            }
        }

        private string _pleaseSelectMessageForms;
        public string PleaseSelectMessageForms
        {
            get => _pleaseSelectMessageForms;
            set
            {
                _pleaseSelectMessageForms = value;
                this.RaisePropertyChanged(nameof(this.PleaseSelectMessageForms));
            }
        }

        public string PleaseSelectTheAppropiateClaimFormText
        {
            get => _pleaseSelectTheAppropiateClaimFormText;
            set
            {
                _pleaseSelectTheAppropiateClaimFormText = value;
                this.RaisePropertyChanged(nameof(this.PleaseSelectTheAppropiateClaimFormText));
            }
        }

        public override void Prepare(CashBenefitParameter parameter)
        {
            base.Prepare(parameter);
            // Keeps the caller's parameter so later steps receive BenefitId, TargetStep and the
            // other values on this same object.
            _cashBenefitParameter = parameter;
        }

        public override Task Initialize()
        {
            return Init();
        }

        private async Task Init()
        {
            // Without a claim contract id nothing loads and no busy indicator is shown, so
            // Benefits and ClaimForms stay null.
            if (_cashBenefitParameter != null && _cashBenefitParameter.ClaimContractId != null)
            {
                await _BusyManager.SetBusy();

                var result = await LoadAvailableBenefitsAsync(_cashBenefitParameter.ClaimContractId.Value);
                if (result != null)
                {
                    Benefits = result.Benefits;
                    // A missing or empty benefit list switches the page to claim form download
                    // mode; for example, zero benefits makes IsClaimFormDownload true.
                    IsClaimFormDownload = Benefits == null || !Benefits.Any();
                    ClaimForms = result.ClaimForms;
                    // This runs after IsClaimFormDownload is set, so the server prompt replaces
                    // whichever message that setter chose, in either mode.
                    PleaseSelectMessageForms = PleaseSelectTheAppropiateClaimFormText = result.PleaseSelectTheAppropiateClaimFormText;
                }

                // The step request names this page's step so the server can report its position in
                // the flow; ContractId comes from the base page model, while ClaimContractId and
                // ClaimId come from the parameter.
                var contentDocument = new StepsRequest()
                {
                    ClaimContractId = _cashBenefitParameter.ClaimContractId,
                    ClaimId = _cashBenefitParameter.ClaimId,
                    ContractId = ContractId.Value,
                    CurrentStep = "BenefitBrick"
                };

                var steps = await LoadStepsCashBenefitAsync(_cashBenefitClient, contentDocument);
                if (steps != null)
                {
                    // Feeds the progress indicator; for example, TotalNumberOfSteps 5 and
                    // CurrentStepIndex 2 set FullProgress to 5 and Progress to 2.
                    FullProgress = steps.TotalNumberOfSteps;
                    Progress = steps.CurrentStepIndex;
                }

                // The busy indicator is cleared only after both the benefits call and the steps
                // call have finished.
                await _BusyManager.SetUnBusy();
            }
        }

        private ICommand _selectBenefitCommand;
        public ICommand SelectBenefitCommand => _selectBenefitCommand ?? (_selectBenefitCommand = new Command<BenefitDto>(ExecuteSelectBenefitCommand));

        private async void ExecuteSelectBenefitCommand(BenefitDto benefit)
        {
            _cashBenefitParameter.BenefitId = benefit.Id;
            _cashBenefitParameter.TargetStep = benefit.TargetStep;

            // Benefits whose next step is the private-versus-NHS dental question go to the dental
            // page; every other benefit goes straight to claim details.
            if ("DentalPrivateVsNhsQuestion".Equals(benefit.TargetStep))
            {
                await _MvxNavigationService.Navigate<CashBenefitDentalPrivatePageModel, CashBenefitParameter>(_cashBenefitParameter);

                return;
            }

            await _MvxNavigationService.Navigate<CashBenefitClaimDetailsPageModel, CashBenefitParameter>(_cashBenefitParameter);
        }

        private ICommand _openFormCommand;
        public ICommand OpenFormCommand => _openFormCommand ?? (_openFormCommand = new Command<ClaimFormDto>(ExecuteOpenFormCommand));

        private async void ExecuteOpenFormCommand(ClaimFormDto claimForm)
        {
            if (_cashBenefitParameter != null)
            {
                if (_cashBenefitParameter.ClaimContractId != null)
                { 
                    // The download request uses the claim contract id as its ContractId, together
                    // with the chosen form's document identifier.
                    DownloadClaimFromRequest downloadClaimFromRequest = new DownloadClaimFromRequest 
                    { 
                        ContractId = _cashBenefitParameter.ClaimContractId.Value, 
                        DocumentIdentifier = claimForm.DocumentIdentifier 
                    };

                    var result = await DownloadClaimFormAsync(downloadClaimFromRequest);
                    if (result != null)
                    {
                        // The form arrives as Base64 text and is decoded to raw bytes for the PDF
                        // viewer.
                        byte[] bytes = Convert.FromBase64String(result.Bytes);
                        var parameter = new DocumentParameter { FileName = result.FileName, ArrayBytes = bytes };

                        await _MvxNavigationService.Navigate<PdfViewerPageModel, DocumentParameter>(parameter);

                        // Next appears only after a form has been downloaded and the navigation to
                        // the viewer has completed.
                        IsNextVisible = true;
                    }
                }
            }
        }

        private ICommand _nextCommand;

        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand));

        private async void ExecuteNextCommand()
        {
            // Marks the claim as a form download heading to confirmation and sets
            // ClaimWasAuthorised to true on this path; the download mode flag tells the
            // confirmation page which case it is handling.
            _cashBenefitParameter.Title = "Claim form download";
            _cashBenefitParameter.TargetStep = "Confirmation";
            _cashBenefitParameter.ClaimWasAuthorised = true;
            _cashBenefitParameter.IsClaimFormDownload = IsClaimFormDownload;

            await _MvxNavigationService.Navigate<CashBenefitConfirmationPageModel, CashBenefitParameter>(_cashBenefitParameter);
        }

        /// <summary>
        /// On success this returns the entity. On failure it passes the response to the shared
        /// failure handling, logs the message and returns null, which Init treats as nothing to
        /// show. The busy state is left to Init, which already wraps this call.
        /// </summary>
        private async Task<AvailableBenefitsDto> LoadAvailableBenefitsAsync(int contractId)
        {
            var response = await _cashBenefitClient.LoadAvailableBenefits(contractId);
            if (response.DidSucceed)
            {
                return response.Entity;
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling LoadAvailableBenefitsAsync:{Message}", response.ResponseMessage);
            }

            return null;
        }

        /// <summary>
        /// Unlike LoadAvailableBenefitsAsync, this toggles the busy indicator itself because the
        /// form command calls it directly. The indicator is cleared before the result is checked,
        /// so it is switched off on both success and failure.
        /// </summary>
        private async Task<ClaimFormDetailsDto> DownloadClaimFormAsync(DownloadClaimFromRequest content)
        {
            await _BusyManager.SetBusy();

            var response = await _cashBenefitClient.DownloadClaimForm(content);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling DownloadClaimFormAsync:{Message}", response.ResponseMessage);
            }

            return null;
        }
    }
}
