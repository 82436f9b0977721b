/*
 * Collects receipt photos for a cash benefit claim and sends the claim to the declaration step.
 * Initialize loads the rules model and the upload validation context for the claim, plus step
 * progress. Take-photo, select and remove commands edit Model.Photos, and each edit re-checks
 * which commands are enabled. Next uploads the receipts when the rules allow it, saves provider
 * details and passes the upload status on. Skip saves after a confirmation and marks the receipts
 * as skipped. When the app goes to sleep, a pending photo request is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Models.CashBenefit;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModelServices;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.Tools;
using System.Collections.ObjectModel;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitOutcomeProviderDetailsPageModel : BasePageModelProcess<CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>>
    {
        #region Constants

        private const string ERROR_POSTCODE_NOT_VALID = "Please enter a valid postcode.";

        private const string ERROR_GENERAL = "We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue";
        #endregion

        #region Local fields
        private readonly ICashBenefitClient _cashBenefitClient;

        //Page's parameter
        private CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>> _cashBenefitParameter;

        private OutcomeModel _model;

        private readonly UploadService _uploadService;
        private readonly CashBenefitService _cashBenefitService;
        private readonly CameraService _cameraService;

        /// <summary>
        /// Token source for the most recent camera or gallery request; OnSleepEvent cancels it.
        /// Null until a photo command first runs.
        /// </summary>
        private CancellationTokenSource tokenSource;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds its upload, cash benefit and camera services from the injected clients. The
        /// navigation parameter starts empty until Prepare replaces it.
        /// </summary>
        public CashBenefitOutcomeProviderDetailsPageModel(MvvmCross.Navigation.IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient, ICamera camera,
            Common.RestAPI.Interfaces.ISecurityClient securityClient,
            IImageService imageService, IIPAddressManager iIPAddressManager,
            IPolicyClient policyClient, IUploadClient uploadClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
            IsBackArrowVisible = false;
            _cashBenefitParameter = new CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>();
            _uploadService = new UploadService(_Logger, _MvxNavigationService, iIPAddressManager, securityClient, policyClient, uploadClient, imageService);
            _cashBenefitService = new CashBenefitService(cashBenefitClient);
            _cameraService = new CameraService(camera);
            // Next is enabled when there is no model yet or receipt upload is not allowed. When
            // upload is allowed, it needs at least one receipt and no invalid files; for example,
            // two photos with one invalid keep it disabled. The false argument stops a second run
            // from starting while one is in progress.
            NextCommand = new MvxAsyncCommand(ExecuteNextCommand, () => Model != null ? Model.AllowReceiptsUpload ? (Model.HasReceipts && !Model.HasInvalidFiles) : true : true, false);
            // Adding a photo stays disabled until a model exists; after that the model's CanAddFile
            // decides.
            TakePhotoCommand = new MvxAsyncCommand(ExecuteTakePhotoCommand, () => Model != null && Model.CanAddFile, false);
            SelectFromCommand = new MvxAsyncCommand(ExecuteSelectFromCommand, () => Model != null && Model.CanAddFile, false);
            RemovePhotoCommand = new MvxCommand<PhotoMediaFile>(ExecuteRemovePhotoCommand);
            SkipReceiptsCommand = new MvxAsyncCommand(ExecuteSkipReceiptsCommand);
        }
        #endregion

        #region Public Properties

        public Models.CashBenefit.OutcomeModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                RaisePropertyChanged("Model");
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// This Command is called by the "Take Photo" button to take a photo.
        /// </summary>
        public IMvxAsyncCommand TakePhotoCommand { get; }

        /// <summary>
        /// This Command is called by the "Select from" button.
        /// </summary>
        public IMvxAsyncCommand SelectFromCommand { get; }

        /// <summary>
        /// This Command is called by the delete button on a photo to remove it.
        /// </summary>
        public IMvxCommand<PhotoMediaFile> RemovePhotoCommand { get; }

        /// <summary>
        /// Occurs when [skip receipts command].
        /// </summary>
        public IMvxAsyncCommand SkipReceiptsCommand { get; }

        /// <summary>
        /// Occurs when [next command].
        /// </summary>
        public IMvxAsyncCommand NextCommand { get; }

        #endregion

        #region PageModel Override Methods

        public override void Prepare(CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>> parameter)
        {
            // Replaces the empty placeholder parameter created in the constructor.
            _cashBenefitParameter = parameter;
        }

        public override System.Threading.Tasks.Task Initialize()
        {
            return Init();
        }

        /// <summary>
        /// Runs on the thread pool while busy. With a claim id it loads the rules for the target
        /// step and selected items, copies the title, fetches the upload validation context and
        /// records on the parameter whether the claim was authorised. Step progress is loaded
        /// whether or not there is a claim id.
        /// </summary>
        private Task Init()
        {
            return Task.Run(async () =>
            {
                try
                {
                    await _BusyManager.SetBusy();
                    if (_cashBenefitParameter.ClaimId.HasValue)
                    {
                        Model = await _cashBenefitService.RulesAsync(new RuleRequest
                        {
                            ClaimId = _cashBenefitParameter.ClaimId.Value,
                            Step = _cashBenefitParameter.TargetStep,
                            SelectedItems = _cashBenefitParameter.Data
                        });
                        Model.Title = _cashBenefitParameter.Title;

                        // Requires a current CustomerId; MaxFileSize from this context limits the
                        // upload in ExecuteNextCommand.
                        Model.ValidationContextModel = await _uploadService.GetValidationContext(CustomerId.Value, _cashBenefitParameter.TransactionId);
                        _cashBenefitParameter.ClaimWasAuthorised = Model.ClaimWasAuthorised;
                    }

                    var result = await LoadStepsCashBenefitAsync(_cashBenefitClient, new StepsRequest
                    {
                        ClaimContractId = _cashBenefitParameter.ClaimContractId,
                        ClaimId = _cashBenefitParameter.ClaimId,
                        ContractId = this.ContractId.Value,
                        CurrentStep = "Rules"
                    });

                    if (result != null)
                    {
                        this.FullProgress = result.TotalNumberOfSteps;
                        this.Progress = result.CurrentStepIndex;
                    }
                }
                catch (Exception e)
                {
                    _Logger.Error("Error calling Init:{Message}", e.Message);
                    // Any failure, including a missing customer or contract id, ends with the
                    // generic alert; Model may stay null.
                    AlertHelper.ErrorDisplayAlert(ERROR_GENERAL, AlertType.Error);
                }
                finally
                {
                    // Commands are re-evaluated after loading, because their enabled state depends
                    // on Model.
                    NextCommand?.RaiseCanExecuteChanged();
                    TakePhotoCommand?.RaiseCanExecuteChanged();
                    SelectFromCommand?.RaiseCanExecuteChanged();
                    await _BusyManager.SetUnBusy();
                }
            });
        }

        /// <summary>
        /// Called when when the page is really appearing.
        /// This could be due to loading a page the 1st time or the page being re-shown after being overlayed 
        /// with a popup or navigating forward from a page and then navigating backwards
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            App.Current.OnSleepEvent += OnSleepEvent;
            NextCommand?.RaiseCanExecuteChanged();
            TakePhotoCommand?.RaiseCanExecuteChanged();
            SelectFromCommand?.RaiseCanExecuteChanged();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            App.Current.OnSleepEvent -= OnSleepEvent;
        }

        /// <summary>
        /// Cancels the last photo request and any running execution of SelectFromCommand. Nothing
        /// happens before a photo command has run.
        /// </summary>
        private void OnSleepEvent(object sender, EventArgs e)
        {
            if (tokenSource != null)
            {
                tokenSource.Cancel();
                SelectFromCommand.Cancel();
            }
        }

        #endregion

        #region Public Service Methods

        /// <summary>
        /// Returns the saved entity on success. On failure the response first goes through
        /// ValidateFailedServiceRequest, which may redirect to login, and the method then returns
        /// null.
        /// </summary>
        private async Task<SaveProviderDetailsDto> SaveProviderDetailsAsync(ProviderDetailsRequest content)
        {
            var response = await _cashBenefitClient.SaveProviderDetails(content);
            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SaveProviderDetailsAsync:{Message}", response.ResponseMessage);

            return null;
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// when the NextCommand method is called on the Next button
        /// </summary>        
        private async Task ExecuteNextCommand()
        {
            if (_cashBenefitParameter.ClaimId.HasValue)
            {
                var contentRequest = new ProviderDetailsRequest { ClaimId = _cashBenefitParameter.ClaimId.Value };
                await _BusyManager.SetBusy();

                // Stays Disabled when upload is not allowed or there are no valid receipts,
                // and that status is what the next step receives.
                var uploadReceiptStatus = UploadReceiptStatus.Disabled;

                if (Model != null && Model.AllowReceiptsUpload && Model.HasReceipts && !Model.HasInvalidFiles)
                {
                    var response = await _uploadService.UploadFiles(CustomerId.Value, _cashBenefitParameter.TransactionId, Model.Photos.ToArray(), Model.ValidationContextModel.MaxFileSize);
                    if (response.IsSuccess)
                    {
                        uploadReceiptStatus = response.IsSuccess ? UploadReceiptStatus.Successful : UploadReceiptStatus.Failed;
                    }
                    else
                    {
                        if (response.Errors != null && response.Errors.Any())
                        {
                            AlertHelper.ErrorDisplayAlert(string.Join("\n", response.Errors));
                            await _BusyManager.SetUnBusy();
                            return;
                        }
                        else
                        {
                            AlertHelper.ErrorDisplayAlert(ERROR_GENERAL, AlertType.Error);
                            await _BusyManager.SetUnBusy();
                            return;
                        }
                    }
                }

                // A null result means the failure was already reported, so the user stays here and
                // only busy is cleared.
                if (await SaveProviderDetailsAsync(contentRequest) != null)
                {
                    _cashBenefitParameter.UploadReceiptStatus = uploadReceiptStatus;
                    _cashBenefitParameter.Title = Model?.Title;
                    await this._MvxNavigationService.Navigate<CashBenefitDeclarationPageModel, CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>>(_cashBenefitParameter);
                }

                await _BusyManager.SetUnBusy();
            }
        }

        /// <summary>
        /// Creates a new token source for each request, so sleep cancels only the latest one. Every
        /// captured photo is added without a duplicate check, then Photos is replaced with a copy
        /// so that bindings on the property see a new collection.
        /// </summary>
        private async Task ExecuteTakePhotoCommand()
        {
            tokenSource = new CancellationTokenSource();
            PhotoMediaFile[] data = await _cameraService.GetPhoto(false, tokenSource.Token);
            if (data != null && data.Any())
            {
                data.ToList().ForEach(x => { Model.Photos.Add(x); });
                Model.Photos = new ObservableCollection<PhotoMediaFile>(Model.Photos);
            }

            NextCommand?.RaiseCanExecuteChanged();
            TakePhotoCommand?.RaiseCanExecuteChanged();
            SelectFromCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Gallery picks are skipped when an existing photo has the same AlbumPath. An existing
        /// photo with a null path is compared as "", so a picked photo whose path is null is never
        /// treated as a duplicate.
        /// </summary>
        private async Task ExecuteSelectFromCommand()
        {
            try
            {
                tokenSource = new CancellationTokenSource();
                PhotoMediaFile[] data = await _cameraService.GetPhoto(true, tokenSource.Token);
                if (data != null && data.Any())
                {
                    data.ToList().ForEach(x =>
                        {
                            if (!Model.Photos.Any(y => (y.AlbumPath ?? "").Equals(x.AlbumPath)))
                                Model.Photos.Add(x);
                        });
                    Model.Photos = new ObservableCollection<PhotoMediaFile>(Model.Photos);
                }

                NextCommand?.RaiseCanExecuteChanged();
                TakePhotoCommand?.RaiseCanExecuteChanged();
                SelectFromCommand?.RaiseCanExecuteChanged();

            }
            catch (Exception e)
            {
                _Logger.Error("Error calling ExecuteSelectFromCommand:{Message}", e.Message);
                AlertHelper.ErrorDisplayAlert(ERROR_GENERAL, AlertType.Error);
            }
        }

        /// <summary>
        /// Removing a photo can enable adding again or disable Next, so all three commands are
        /// re-checked afterwards.
        /// </summary>
        private void ExecuteRemovePhotoCommand(PhotoMediaFile photo)
        {
            Model.Photos.Remove(photo);
            Model.Photos = new ObservableCollection<PhotoMediaFile>(Model.Photos);

            NextCommand?.RaiseCanExecuteChanged();
            TakePhotoCommand?.RaiseCanExecuteChanged();
            SelectFromCommand?.RaiseCanExecuteChanged();
        }

        private async Task ExecuteSkipReceiptsCommand()
        {
            // Proceeds only if the member confirms the skip wording from the rules model; this
            // dereferences Model, so nothing happens until the rules have loaded.
            if (Model == null || !await AlertHelper.DisplayConfirmationAlertAsync("Receipts Required", Model.SkippedReceiptUploadWording))
                return;

            // Saves provider details without uploading anything, marks the receipts as skipped and
            // moves on to the declaration page. A failed save leaves the user on this page.
            if (_cashBenefitParameter.ClaimId.HasValue)
            {
                var contentRequest = new ProviderDetailsRequest { ClaimId = _cashBenefitParameter.ClaimId.Value };
                await _BusyManager.SetBusy();

                if (await SaveProviderDetailsAsync(contentRequest) != null)
                {
                    _cashBenefitParameter.UploadReceiptStatus = UploadReceiptStatus.Skipped;
                    _cashBenefitParameter.Title = Model?.Title;
                    await this._MvxNavigationService.Navigate<CashBenefitDeclarationPageModel, CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>>(_cashBenefitParameter);
                }

                await _BusyManager.SetUnBusy();
            }
        }

        #endregion
    }
}
