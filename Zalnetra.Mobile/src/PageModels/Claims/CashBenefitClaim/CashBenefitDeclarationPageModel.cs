/*
 * Drives the declaration step of the cash benefit claim. Prepare keeps the incoming parameter,
 * which carries the claim, the session and the chosen benefit items in Data. Initialize then loads
 * the declaration texts and the step progress while the busy indicator is shown. Ticking IsConfirm
 * enables NextCommand, which saves the declaration with those items and, on success, moves to the
 * confirmation page with a parameter copied from the same claim fields. Links inside the
 * declaration messages either open through the platform launcher or, when they hold a numeric id,
 * download a PDF and show it in the PDF viewer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response.Declaration;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Scheme;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    /// <summary>
    /// Declaration step: shows the declaration text, enables Next only once IsConfirm is ticked,
    /// and saves the benefit items passed in Data.
    /// </summary>
    public class CashBenefitDeclarationPageModel : BasePageModelProcess<CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>>
    {
        #region fields

        /// <summary>
        /// Used by the declaration load, the declaration save and the steps lookup.
        /// </summary>
        private readonly ICashBenefitClient _cashBenefitClient;
        private IList<DecorationMessageDto> _declarationMessages;

        /// <summary>
        /// Replaced in Prepare; the instance built in the constructor only keeps the field non-null
        /// until then.
        /// </summary>
        private CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>> _cashBenefitParameter;

        /// <summary>
        /// These three texts are filled from the DeclarationDto in Init and stay null if the load
        /// fails or there is no claim id.
        /// </summary>
        private string _reimbursementOfClaimsText;
        private string _iDeclareText;
        private string _confirmTheDeclarationText;
        /// <summary>
        /// Starts false, so NextCommand cannot execute until the user confirms.
        /// </summary>
        private bool _isConfirm;
        #endregion fields

        #region ctor

        public CashBenefitDeclarationPageModel(
            IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
            IsBackArrowVisible = false;
            _cashBenefitParameter = new CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>();
            // Begins as an empty list, so the view binds to a non-null list before Init replaces
            // it with the loaded messages.
            _declarationMessages = new List<DecorationMessageDto>();
        }

        #endregion ctor

        #region properties
        public string ReimbursementOfClaimsText
        {
            get { return _reimbursementOfClaimsText; }
            set { _reimbursementOfClaimsText = value; RaisePropertyChanged("ReimbursementOfClaimsText"); }
        }

        public string IDeclareText
        {
            get { return _iDeclareText; }
            set { _iDeclareText = value; RaisePropertyChanged("IDeclareText"); }
        }

        public string ConfirmTheDeclarationText
        {
            get { return _confirmTheDeclarationText; }
            set { _confirmTheDeclarationText = value; RaisePropertyChanged("ConfirmTheDeclarationText"); }
        }
        public IList<DecorationMessageDto> DeclarationMessages
        {
            get { return _declarationMessages; }
            set { _declarationMessages = value; RaisePropertyChanged("DeclarationMessages"); }
        }

        public bool IsConfirm
        {
            get { return _isConfirm; }
            // Each change re-evaluates NextCommand's CanExecute, so the Next button follows the
            // checkbox.
            set { _isConfirm = value; RaisePropertyChanged("IsConfirm"); (NextCommand as Command).ChangeCanExecute(); }
        }

        #endregion

        #region init

        /// <summary>
        /// base.Prepare runs before the parameter is stored, so whatever the base takes from it,
        /// such as the contract Init reads, is set first.
        /// </summary>
        public override void Prepare(CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>> parameter)
        {
            base.Prepare(parameter);

            _cashBenefitParameter = parameter;
        }

        public override Task Initialize()
        {
            return Init();
        }

        /// <summary>
        /// The two requests run in order, declaration first and then steps, and the busy flag is
        /// cleared only after both have returned.
        /// </summary>
        private async Task Init()
        {
            await _BusyManager.SetBusy();

            // Without a claim id the declaration is not loaded and the default empty message list
            // stays, but steps still load.
            if (_cashBenefitParameter.ClaimId.HasValue)
            {
                // ClaimId, SessionId and UploadReceiptStatus come from earlier steps through the
                // parameter.
                var declaration = await LoadDeclarationAsync(new DeclarationRequest
                {
                    ClaimId = _cashBenefitParameter.ClaimId.Value,
                    SessionId = _cashBenefitParameter.SessionId,
                    UploadReceiptStatus = _cashBenefitParameter.UploadReceiptStatus
                });

                // A null here means LoadDeclarationAsync has already reported and logged the
                // failure, so the texts keep their previous values.
                if (declaration != null)
                {
                    DeclarationMessages = declaration.DeclarationMessages;
                    ConfirmTheDeclarationText = declaration.ConfirmTheDeclarationText;
                    IDeclareText = declaration.IDeclareText;
                    ReimbursementOfClaimsText = declaration.ReimbursementOfClaimsText;
                }
            }

            // ContractId.Value throws if the base Prepare did not set ContractId.
            var steps = await LoadStepsCashBenefitAsync(_cashBenefitClient,
            new StepsRequest
            {
                ContractId = ContractId.Value,
                ClaimContractId = _cashBenefitParameter.ClaimContractId,
                ClaimId = _cashBenefitParameter.ClaimId,
                CurrentStep = "Declaration"
            });

            // With TotalNumberOfSteps 5 and CurrentStepIndex 4, the bar shows four of five steps;
            // a failed lookup leaves the progress unchanged.
            if (steps != null)
            {
                FullProgress = steps.TotalNumberOfSteps;
                Progress = steps.CurrentStepIndex;
            }
            await _BusyManager.SetUnBusy();
        }

        #endregion init

        #region "NEXT"

        private ICommand _nextCommand;
        /// <summary>
        /// Created on first read. The CanExecute lambda reads IsConfirm each time it is queried.
        /// Because the IsConfirm setter reads NextCommand, the first change to IsConfirm also
        /// creates the command.
        /// </summary>
        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command
            (ExecuteNextCommand, () => { return IsConfirm; }));

        /// <summary>
        /// With no claim id this does nothing, and the busy flag is never set.
        /// </summary>
        private async void ExecuteNextCommand()
        {
            if (_cashBenefitParameter.ClaimId.HasValue)
            {
                await _BusyManager.SetBusy();

                // Step is the TargetStep chosen earlier, and SelectedItems is the Data list handed
                // over by the previous page.
                var request = new SaveDeclarationRequest
                {
                    ClaimId = _cashBenefitParameter.ClaimId.Value,
                    SessionId = _cashBenefitParameter.SessionId,
                    Step = _cashBenefitParameter.TargetStep,
                    SelectedItems= _cashBenefitParameter.Data
                };

                // SaveDeclarationAsync returns only true or false, so no response entity is used
                // here.
                var response = await SaveDeclarationAsync(request);
                // On a failed save the user stays on this page; the busy flag is cleared on both
                // paths.
                if (response)
                {
                    // The benefit items in Data are not passed on; the confirmation page reads
                    // only the claim, session and outcome fields.
                    var parameters = new CashBenefitParameter
                    {
                        ClaimContractId = _cashBenefitParameter.ClaimContractId,
                        SessionId = _cashBenefitParameter.SessionId,
                        TransactionId = _cashBenefitParameter.TransactionId,
                        BenefitId = _cashBenefitParameter.BenefitId,
                        ClaimId = _cashBenefitParameter.ClaimId,
                        TargetStep = _cashBenefitParameter.TargetStep,
                        ClaimWasAuthorised = _cashBenefitParameter.ClaimWasAuthorised,
                        Title = _cashBenefitParameter.Title,
                    };

                    await _MvxNavigationService.Navigate<CashBenefitConfirmationPageModel,
                        CashBenefitParameter>(parameters);
                }
                // Reached after the navigation has been awaited, or straight after a failed save.
                await _BusyManager.SetUnBusy();
            }
        }
        #endregion
        #region "VisitLink"

        private ICommand _visitLinkCommand;

        public ICommand VisitLinkCommand => _visitLinkCommand ?? (_visitLinkCommand = new Command<string>(ExecuteVisitLinkCommand));

        /// <summary>
        /// param must be an absolute URI; new Uri throws on a relative link and the exception
        /// escapes this async void handler.
        /// </summary>
        private async void ExecuteVisitLinkCommand(string param)
        {
            // Null, empty and whitespace links are ignored; any other text goes to new Uri and
            // then to the platform launcher.
            if (!string.IsNullOrWhiteSpace(param))
            {
                await Launcher.OpenAsync(new Uri(param));
            }
        }

        #endregion

        #region "OpenForm"

        private ICommand _openFormCommand;

        public ICommand OpenFormCommand => _openFormCommand ?? (_openFormCommand = new Command<MessageLinkDto>(ExecuteOpenFormCommand));

        /// <summary>
        /// Link holds a product literature id as text; a link that does not parse as an int is
        /// ignored.
        /// </summary>
        private async void ExecuteOpenFormCommand(MessageLinkDto param)
        {
            // For example, a Link of "42" downloads literature 42, while "abc" does nothing.
            if (int.TryParse(param.Link, out int productLiteratureId))
            {
                var result = await DownloadProductLitratureAsync(productLiteratureId);

                if (result == null)
                {
                    return;
                }

                // DisplayMessage becomes the file name, e.g. "Claim form" gives "Claim form.pdf".
                var parameters = new DocumentParameter { FileName = param.DisplayMessage + ".pdf", ArrayBytes = result };

                await _MvxNavigationService.Navigate<Scheme.PdfViewerPageModel, DocumentParameter>(parameters);
            }
        }
        #endregion

        /// <summary>
        /// Returns the DeclarationDto on success. On failure it passes the response to
        /// ValidateFailedServiceRequest, logs the message and returns null, which Init treats as
        /// nothing to show.
        /// </summary>
        private async Task<DeclarationDto> LoadDeclarationAsync(DeclarationRequest content)
        {
            var response = await _cashBenefitClient.LoadDeclaration(content);

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadDeclarationAsync:{Message}", response.ResponseMessage);

            return null;
        }

        /// <summary>
        /// Handles failure the same way as LoadDeclarationAsync, but reduces the result to a bool
        /// and ignores the response entity.
        /// </summary>
        private async Task<bool> SaveDeclarationAsync(SaveDeclarationRequest content)
        {
            var response = await _cashBenefitClient.SaveDeclaration(content);

            if (response.DidSucceed)
            {
                return true;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling SaveDeclarationAsync:{Message}", response.ResponseMessage);

            return false;
        }

        /// <summary>
        /// The busy flag is cleared before DidSucceed is checked, so it is off on both outcomes.
        /// </summary>
        private async Task<byte[]> DownloadProductLitratureAsync(int productLiteratureId)
        {
            // The request type comes from the product namespace and is sent through
            // _productClient, not through the cash benefit client.
            var requestData = new Common.Entities.Product.Request.DownloadProductLiteratureRequest
            {
                ProductLiteratureId = productLiteratureId
            };

            await _BusyManager.SetBusy();

            var response = await _productClient.DownloadProductLitrature(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling DownloadProductLitrature:{Message}", response.ResponseMessage);

            return null;
        }
    }
}
