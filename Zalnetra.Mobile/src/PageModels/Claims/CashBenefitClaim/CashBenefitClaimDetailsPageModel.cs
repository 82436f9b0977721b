/*
 * Drives the benefit-details step of a cash benefit claim. It loads the claim's details and
 * available items through the cash benefit client, lets the user build a list of benefit items and
 * answer questions, then saves the claim and navigates onward according to the step the server
 * returns. Prepare must run before Initialize, because Init reads the claim contract id, target
 * step and benefit id from the stored parameter. Item and question models report changes through
 * PropertyChanged handlers that this page model attaches and detaches. Those handlers re-evaluate
 * the add and submit commands, question visibility and the submit button's total, all read from
 * the shared BenefitItems collection.
 */
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Xamarin.Forms.Device;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitClaimDetailsPageModel : BasePageModelProcess<CashBenefitParameter>
    {
        #region Fields
        private const string SUBMIT_TEXT = "Submit";
        private const string CHILD_TEXT = "Child";
        /// <summary>
        /// Compared with the parameter's BenefitId by IsNewBaby. When they match, items are titled
        /// Child 1, Child 2 and so on, and amount changes no longer update the submit text.
        /// </summary>
        private const int NEW_BABY_BENEFIT_ID = 50;

        private readonly ICashBenefitClient _cashBenefitClient;

        private CashBenefitParameter _cashBenefitParameter;
        private string _title;
        private string _addBenefitItemText;
        private string _submitText;
        private string _extraQuestion;
        /// <summary>
        /// These fields and _availableItemsMain hold values from the loaded response that
        /// AddBenefitItem copies into each new item. _availableItemsMain also decides in
        /// UpdateCanRemove whether a lone item may be removed.
        /// </summary>
        private string _amountTextMain;
        private string _treatmentDateTextMain;
        private IList<CashBenefitAvailableDto> _availableItemsMain;
        private IList<CashBenefitQuestionExtend> _itemQuestions;
        private IList<CashBenefitLineDto> _lines;
        private DateTime _maximumDate;
        private DateTime _benefitStartDate;
        private bool _addBenefitItemIsVisible;
        private ObservableCollection<CashBenefitItemDetailsModel> _benefitItems;

        private ICommand _submitCommand;
        private ICommand _addBenefitItemCommand;
        private ICommand _removeCommand;
        private string _extraQuestionAnswer;
        #endregion

        #region Sources
        /// <summary>
        /// Any non-blank answer satisfies the submit check, so the command never compares the
        /// answer against these values.
        /// </summary>
        public string[] ExtraQuestionSource { get; set; } = new[] { "Yes", "No" };
        #endregion

        #region Events
        /// <summary>
        /// BenefitAdded carries the index of the newly appended item. BenefitRemoved carries the
        /// index the item had before it was removed, so a listener can update the matching
        /// position.
        /// </summary>
        public event EventHandler<BenefitAddedEventArgs> BenefitAdded;
        public event EventHandler<BenefitAddedEventArgs> BenefitRemoved;
        #endregion

        public CashBenefitClaimDetailsPageModel(IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient)
            : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
            // Placeholder so that IsNewBaby and other reads do not hit null before Prepare
            // replaces it.
            _cashBenefitParameter = new CashBenefitParameter();
            BenefitItems = new ObservableCollection<CashBenefitItemDetailsModel>();
            AddBenefitItemIsVisible = true;
        }

        #region Properties
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string AddBenefitItemText
        {
            get => _addBenefitItemText;
            set
            {
                _addBenefitItemText = value;
                RaisePropertyChanged(() => AddBenefitItemText);
            }
        }

        public string SubmitText
        {
            get => _submitText;
            set
            {
                _submitText = value;
                RaisePropertyChanged(() => SubmitText);
            }
        }

        public string ExtraQuestion
        {
            get => _extraQuestion;
            set
            {
                _extraQuestion = value;
                RaisePropertyChanged(() => ExtraQuestion);
            }
        }

        /// <summary>
        /// Setting an answer re-evaluates SubmitCommand, because a present extra question must be
        /// answered before submit is enabled.
        /// </summary>
        public string ExtraQuestionAnswer
        {
            get => _extraQuestionAnswer;
            set
            {
                _extraQuestionAnswer = value;
                RaisePropertyChanged(() => ExtraQuestionAnswer);
                (SubmitCommand as Command).ChangeCanExecute();
            }
        }

        public IList<CashBenefitQuestionExtend> ItemQuestions
        {
            get => _itemQuestions;
            set
            {
                _itemQuestions = value;
                RaisePropertyChanged(() => ItemQuestions);
            }
        }

        public ObservableCollection<CashBenefitItemDetailsModel> BenefitItems
        {
            get => _benefitItems;
            set
            {
                _benefitItems = value;
                RaisePropertyChanged(() => BenefitItems);
            }
        }

        public bool AddBenefitItemIsVisible
        {
            get => _addBenefitItemIsVisible;
            set
            {
                _addBenefitItemIsVisible = value;
                RaisePropertyChanged(() => AddBenefitItemIsVisible);
            }
        }

        public DateTime MaximumDate
        {
            get => _maximumDate;
            set
            {
                _maximumDate = value;
                RaisePropertyChanged(() => MaximumDate);
            }
        }

        /// <summary>
        /// Has no change notification; Init writes it once.
        /// </summary>
        public DateTime BenefitStartDate
        {
            get => _benefitStartDate;
            set => _benefitStartDate = value;
        }

        public IList<CashBenefitLineDto> Lines
        {
            get => _lines;
            set
            {
                _lines = value;
                RaisePropertyChanged(() => Lines);
            }
        }

        /// <summary>
        /// Has no setter, so Init raises its change explicitly once the parameter is known.
        /// </summary>
        public bool IsNewBaby => NEW_BABY_BENEFIT_ID == _cashBenefitParameter.BenefitId;
        #endregion

        /// <summary>
        /// MvvmCross calls Prepare before Initialize, so the parameter is in place when Init reads
        /// it.
        /// </summary>
        public override void Prepare(CashBenefitParameter parameter)
        {
            _cashBenefitParameter = parameter;
        }

        public override Task Initialize() => Init();

        private Task Init()
        {
            // The load runs on a thread-pool thread; the first item is posted to the main thread
            // further down.
            return Task.Run(async () =>
            {
                await _BusyManager.SetBusy();

                // Without a claim contract id, no details are loaded and no item is added, but the
                // progress steps are still requested.
                if (_cashBenefitParameter.ClaimContractId.HasValue)
                {
                    var cashBenefitResponse =
                        await LoadCashBenefitAsync(_cashBenefitParameter.ClaimContractId.Value,
                            _cashBenefitParameter.TargetStep);

                    if (cashBenefitResponse != null)
                    {
                        Title = cashBenefitResponse.Title;
                        SubmitText = SUBMIT_TEXT;
                        MaximumDate = DateTime.UtcNow;
                        BenefitStartDate = cashBenefitResponse.BenefitStartDate;
                        _availableItemsMain = cashBenefitResponse.AvailableItems;
                        ExtraQuestion = cashBenefitResponse.ExtraQuestion;
                        // Null questions are dropped. Each wrapper receives a reference to the
                        // live BenefitItems collection rather than a copy, so items added later
                        // are visible to it.
                        ItemQuestions = cashBenefitResponse.ItemQuestions?
                            .Where(x => x != null)
                            .Select(x => new CashBenefitQuestionExtend(x, BenefitItems)).ToList();
                        // Answer changes from these questions re-evaluate the submit command.
                        ItemQuestions?.ToList().ForEach(x => x.PropertyChanged += ItemQuestion_PropertyChanged);
                        Lines = cashBenefitResponse.Information?.Lines;
                        AddBenefitItemText = IsNewBaby
                            ? "Add another child"
                            : "Add further " + Title;
                        _amountTextMain = cashBenefitResponse.AmountText;
                        _treatmentDateTextMain = cashBenefitResponse.TreatmentDateText;

                        // Posted to the main thread because it mutates BenefitItems and raises
                        // CanExecuteChanged. It is not awaited, so Init can finish before the
                        // first item exists.
                        BeginInvokeOnMainThread(AddBenefitItem);
                    }
                }

                // Progress is requested whether or not the details loaded; a null response leaves
                // FullProgress and Progress unchanged.
                var stepsResponse = await LoadStepsCashBenefitAsync(_cashBenefitClient, new StepsRequest
                {
                    ClaimContractId = _cashBenefitParameter.ClaimContractId,
                    ContractId = this.ContractId.Value,
                    ClaimId = _cashBenefitParameter.ClaimId,
                    CurrentStep = "BenefitDetails"
                });
                if (stepsResponse != null)
                {
                    this.FullProgress = stepsResponse.TotalNumberOfSteps;
                    this.Progress = stepsResponse.CurrentStepIndex;
                }

                // IsNewBaby depends on the parameter, so bindings are refreshed once loading is
                // done.
                await RaisePropertyChanged(() => IsNewBaby);

                await _BusyManager.SetUnBusy();
            });
        }

        public override void ViewDisappearing()
        {
            // Handlers are detached when the view disappears; ViewAppearing attaches them again
            // for existing items and questions.
            BenefitItems?.ToList().ForEach(x => x.PropertyChanged -= BenefitDetails_PropertyChanged);
            ItemQuestions?.ToList().ForEach(x => x.PropertyChanged -= ItemQuestion_PropertyChanged);
            base.ViewDisappearing();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Removing before adding keeps exactly one subscription per item even when the handler
            // is already attached, as with question handlers on the first appearance after Init.
            BenefitItems?.ToList().ForEach(x =>
            {
                x.PropertyChanged -= BenefitDetails_PropertyChanged;
                x.PropertyChanged += BenefitDetails_PropertyChanged;
            });
            ItemQuestions?.ToList().ForEach(x =>
            {
                x.PropertyChanged -= ItemQuestion_PropertyChanged;
                x.PropertyChanged += ItemQuestion_PropertyChanged;
            });
        }

        /// <summary>
        /// Enabled only when three things hold: at least one item has a selection, the extra
        /// question (when present) has a non-blank answer, and every visible item question has a
        /// non-blank answer. Example: with no extra question and two visible questions, one of them
        /// blank, the result is false.
        /// </summary>
        public ICommand SubmitCommand => _submitCommand
            ?? (_submitCommand = new Command(ExecuteSubmitCommand, () =>
            {
                var can = IsAnyItemSelected();
                if (!string.IsNullOrWhiteSpace(ExtraQuestion))
                {
                    can &= !string.IsNullOrWhiteSpace(ExtraQuestionAnswer);
                }

                if (ItemQuestions != null)
                {
                    ItemQuestions.ToList().Where(x => x.IsVisible).ToList().ForEach(x =>
                    {
                        can &= !string.IsNullOrWhiteSpace(x.Answer);
                    });
                }

                return can;
            }));

        /// <summary>
        /// Only selected items are validated. If any of them fails ValidateData, nothing is sent
        /// and the page stays as it is.
        /// </summary>
        private async void ExecuteSubmitCommand()
        {
            if (ValidateBenefitItems())
            {
                await _BusyManager.SetBusy();

                // Requires ClaimContractId to have a value, since Nullable<int>.Value throws
                // otherwise.
                var content = new SaveClaimRequest
                {
                    ContractId = _cashBenefitParameter.ClaimContractId.Value,
                    SessionId = _cashBenefitParameter.SessionId,
                    Step = _cashBenefitParameter.TargetStep,
                    ClaimTransactionId = _cashBenefitParameter.TransactionId
                };

                // Items without a selected available item are left out, and a missing Amount is
                // sent as 0. ItemId comes from the item model's own Id.
                var selectedItems = new List<CahsBenefitBenefitItemRequest>();
                foreach (var item in BenefitItems)
                {
                    if (item.SelectedAvailableItem != null)
                    {
                        selectedItems.Add(new CahsBenefitBenefitItemRequest
                        {
                            ItemId = item.Id,
                            ScreenDescription = item.Title,
                            Amount = item.Amount ?? 0,
                            ReceiptOrTreatmentDate = item.TreatmentDate,
                        });
                    }
                }
                content.ExtraQuestionAnswer = ExtraQuestionAnswer;
                // Only visible questions are answered, each tagged with its question's Index. With
                // no questions, ItemQuestionAnswers is not set at all.
                if (ItemQuestions != null && ItemQuestions.Any())
                {
                    var values = new List<BenefitItemQuestionAnswerRequest>();
                    for (int i = 0; i < ItemQuestions.Count; i++)
                    {
                        var question = ItemQuestions[i];
                        if (question.IsVisible)
                        {
                            var value = new BenefitItemQuestionAnswerRequest
                            {
                                Index = question.Question.Index,
                                Answer = question.Answer
                            };

                            values.Add(value);
                        }
                    }
                    content.ItemQuestionAnswers = values;
                }
                content.SelectedItems = selectedItems;

                // A null result means the save failed and was already reported, so no navigation
                // happens.
                var claimResponse = await SaveClaimAsync(content);
                if (claimResponse != null)
                {
                    // The next page receives the server's new transaction and claim ids, plus the
                    // selected items as Data.
                    var parameter = new CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>
                    {
                        Title = Title,
                        ClaimContractId = _cashBenefitParameter.ClaimContractId,
                        SessionId = _cashBenefitParameter.SessionId,
                        TransactionId = claimResponse.ClaimTransactionId,
                        BenefitId = _cashBenefitParameter.BenefitId,
                        ClaimId = claimResponse.ClaimId,
                        TargetStep = _cashBenefitParameter.TargetStep,
                        Data = selectedItems
                    };

                    // Routes on the server's NextStep. RejectedConfirmation shows the confirmation
                    // without the authorised flag, and Rules goes to the provider details page
                    // with the typed parameter. Any other value, including null, is treated as
                    // authorised.
                    switch (claimResponse.NextStep)
                    {
                        case "RejectedConfirmation":
                            await _MvxNavigationService.Navigate<CashBenefitConfirmationPageModel, CashBenefitParameter>(parameter);
                            break;
                        case "Rules":
                            await _MvxNavigationService.Navigate<CashBenefitOutcomeProviderDetailsPageModel, CashBenefitParameter<IList<CahsBenefitBenefitItemRequest>>>(parameter);
                            break;
                        default:
                            parameter.ClaimWasAuthorised = true;
                            await _MvxNavigationService.Navigate<CashBenefitConfirmationPageModel, CashBenefitParameter>(parameter);
                            break;
                    }
                }

                await _BusyManager.SetUnBusy();
            }
        }

        /// <summary>
        /// Enabled only when the last item in the list has a selection, so the user cannot stack
        /// several empty items.
        /// </summary>
        public ICommand AddBenefitItemCommand => _addBenefitItemCommand
            ?? (_addBenefitItemCommand = new Command(ExecuteAddBenefitItemCommand, () => IsItemSelected()));

        private void ExecuteAddBenefitItemCommand()
        {
            AddBenefitItem();
        }

        public ICommand RemoveCommand => _removeCommand
            ?? (_removeCommand = new Command<CashBenefitItemDetailsModel>(ExecuteRemoveCommand));

        private void ExecuteRemoveCommand(CashBenefitItemDetailsModel param)
        {
            // A lone item is never removed; it falls through to the resets below, so the remove
            // action clears it instead. Example: with two items, removing the first raises
            // BenefitRemoved with index 0 and, for a new-baby claim, renames the survivor to Child
            // 1.
            if (BenefitItems.Contains(param) && BenefitItems.Count > 1)
            {
                // Detached first so that later changes to the removed item, including the resets
                // below, no longer reach this page model.
                param.PropertyChanged -= BenefitDetails_PropertyChanged;
                var oldIndex = BenefitItems.IndexOf(param);
                BenefitItems.Remove(param);
                BenefitRemoved?.Invoke(this, new BenefitAddedEventArgs(oldIndex));
                UpdateCanRemove();
                if (IsNewBaby)
                {
                    //Rename child
                    RenameChildName();
                }
            }

            // Question visibility is rechecked after the list changed.
            UpdateVisibilityItemQuestions();
            // Resets the passed item, which is either the detached removed item or the sole
            // remaining item being cleared.
            param.SelectedAvailableItem = null;
            param.Amount = null;
            param.AmountString = null;
            param.TreatmentDate = DateTime.MinValue;
            param.ClearErrorMsg();

            // Recomputed here for both claim kinds, unlike the Amount handler, which skips
            // new-baby claims.
            UpdateSummaryAmountForBenefitItems();

            (AddBenefitItemCommand as Command).ChangeCanExecute();
            (SubmitCommand as Command).ChangeCanExecute();
        }

        #region Services
        /// <summary>
        /// On failure the response goes to ValidateFailedServiceRequest, is logged, and null is
        /// returned; Init treats null as nothing to show.
        /// </summary>
        private async Task<CashBenefitClaimDetailsDto> LoadCashBenefitAsync(int contractId, string step)
        {
            var contents = new ClaimDetailsRequest
            {
                ContractId = contractId,
                Step = step
            };

            var response = await _cashBenefitClient.LoadCashBenefit(contents);

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCashBenefitAsync:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Wraps only the client call in the busy state. On failure the response is reported and
        /// logged, and null is returned.
        /// </summary>
        private async Task<CashBenefitSaveClaimDto> SaveClaimAsync(SaveClaimRequest content)
        {
            await _BusyManager.SetBusy();

            var response = await _cashBenefitClient.SaveClaim(content);

            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SaveClaimAsync:{Message}", response.ResponseMessage);
            return null;
        }

        #endregion

        #region Logic
        private void AddBenefitItem()
        {
            var detail = new CashBenefitItemDetailsModel(IsNewBaby)
            {
                AmountText = _amountTextMain,
                TreatmentDateText = _treatmentDateTextMain,
                AvailableItems = _availableItemsMain
            };

            // When exactly one available item exists, it is preselected so the user has nothing to
            // pick, and add and submit become enabled at once.
            if (detail.AvailableItems != null && detail.AvailableItems.Any() && detail.AvailableItems.Count == 1)
            {
                detail.SelectedAvailableItem = detail.AvailableItems.FirstOrDefault();
            }

            if (IsNewBaby)
            {
                // Numbered from the count before adding: with two items present, the new one is
                // Child 3.
                detail.Title = $"{CHILD_TEXT} {BenefitItems.Count + 1}";
            }

            // Attached before the item is added, so the page hears the new item's selection and
            // amount changes.
            detail.PropertyChanged += BenefitDetails_PropertyChanged;
            BenefitItems.Add(detail);

            UpdateCanRemove();
            // The index is the new last position, Count - 1 after the add.
            BenefitAdded?.Invoke(this, new BenefitAddedEventArgs(BenefitItems.Count - 1));
            (AddBenefitItemCommand as Command).ChangeCanExecute();
            (SubmitCommand as Command).ChangeCanExecute();
        }

        /// <summary>
        /// Property names are matched as strings, so renaming SelectedAvailableItem or Amount in
        /// the item model would stop these updates without any error. Amount changes are ignored
        /// for new-baby claims, leaving the submit text as plain Submit there.
        /// </summary>
        private void BenefitDetails_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is CashBenefitItemDetailsModel)
            {
                if (e.PropertyName == "SelectedAvailableItem")
                {
                    UpdateVisibilityItemQuestions();
                    (AddBenefitItemCommand as Command).ChangeCanExecute();
                    (SubmitCommand as Command).ChangeCanExecute();
                }
                else if (!IsNewBaby && e.PropertyName == "Amount")
                {
                    UpdateSummaryAmountForBenefitItems();
                }
            }
        }

        private void ItemQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer")
            {
                (SubmitCommand as Command).ChangeCanExecute();
            }
        }

        /// <summary>
        /// Unselected items are skipped. Because the loop combines results with &amp;= rather than
        /// returning early, ValidateData runs on every selected item even after one fails.
        /// </summary>
        private bool ValidateBenefitItems()
        {
            var canSubmit = true;
            BenefitItems?.ToList().ForEach(x =>
            {
                if (x.SelectedAvailableItem != null)
                {
                    canSubmit &= x.ValidateData();
                }
            });
            return canSubmit;
        }

        /// <summary>  
        /// Updates the Claim Submit Text with Total Amount claimed  
        /// </summary>  
        private void UpdateSummaryAmountForBenefitItems()
        {
            // Example: amounts 12.5, none and 7 total 19.5, giving "Submit claim for £19.50". A
            // total of 0 or below falls back to plain Submit.
            var summaryAmount = GetSummaryAmountForBenefitItems();
            SubmitText = (summaryAmount > 0) ? ("Submit claim for £" + $"{summaryAmount:0.00}") : SUBMIT_TEXT;
        }

        /// <summary>  
        ///Calculates the Total amount of claim  
        /// </summary>  
        private double GetSummaryAmountForBenefitItems()
        {
            // Items with no amount count as zero, and a null or empty list yields 0.
            double summary = 0;

            BenefitItems?.ToList().ForEach(x =>
            {
                if (x.Amount.HasValue)
                {
                    summary += x.Amount.Value;
                }
            });
            return summary;
        }

        private bool IsItemSelected()
        {
            var item = BenefitItems?.LastOrDefault();
            return item != null && item.SelectedAvailableItem != null;
        }

        /// <summary>
        /// Returns true when BenefitItems is null. Otherwise it is true only if some non-null item
        /// has a selection, so an empty list gives false.
        /// </summary>
        private bool IsAnyItemSelected()
        {
            var hasBenefit = true;
            if (BenefitItems != null)
            {
                hasBenefit &= BenefitItems.Any(x => x?.SelectedAvailableItem != null);
            }
            return hasBenefit;
        }

        /// <summary>
        /// Renumbers from list order, closing gaps: removing Child 2 of three leaves Child 1 and
        /// Child 2.
        /// </summary>
        private void RenameChildName()
        {
            if (BenefitItems == null)
            {
                return;
            }

            for (int i = 0; i < BenefitItems.Count; i++)
            {
                BenefitItems[i].Title = $"{CHILD_TEXT} {i + 1}";
            }
        }

        /// <summary>
        /// A single item is locked only when there is no alternative to choose, meaning there is no
        /// available items list or it has exactly one entry; otherwise every item is made
        /// removable. Example: one item with three options stays removable, and removing it clears
        /// it instead.
        /// </summary>
        private void UpdateCanRemove()
        {
            var items = BenefitItems;
            if (items.Count == 1)
            {
                var first = items.First();
                if (_availableItemsMain == null || _availableItemsMain.Count == 1)
                {
                    first.CanRemove = false;
                    return;
                }
            }
            items.ToList().ForEach(x => x.CanRemove = true);
        }

        /// <summary>
        /// Each question decides its own visibility through CheckVisibleQuestion; nothing happens
        /// before the questions are loaded.
        /// </summary>
        private void UpdateVisibilityItemQuestions()
        {
            var itemQuestions = _itemQuestions;
            if (itemQuestions == null)
            {
                return;
            }
            itemQuestions.ToList().ForEach(x => x.CheckVisibleQuestion());
        }
        #endregion
    }

    /// <summary>
    /// Used by both BenefitAdded and BenefitRemoved to carry the affected item's position.
    /// </summary>
    public class BenefitAddedEventArgs : EventArgs
    {
        public BenefitAddedEventArgs(int index)
        {
            BenefitIndex = index;
        }

        public int BenefitIndex { get; set; }
    }
}
