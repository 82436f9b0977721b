/*
 * Drives the bank-details step of a cash benefit claim. Prepare takes the claim parameter and its
 * ClaimBankDetailsDto, and Initialize then fills the three fields from any stored payee details,
 * keeps copies of them, builds the info message and loads step progress. The Yes/No Decision
 * either restores those copies or clears the fields for new entry, and it sets the manual-entry
 * flag that Next reads. Next validates the fields and the decision, saves manually entered details
 * through the cash benefit client, and then opens the available-benefits page. When payment
 * details cannot be changed, Next goes to the tabbed menu instead.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Base;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitBankDetailsPageModel : BasePageModelProcess<CashBenefitParameter<ClaimBankDetailsDto>>
    {
        /// <summary>
        /// The two picker options offered through AcceptableSource; the Decision setter and
        /// CanAmendBankDetails compare Decision to them exactly.
        /// </summary>
        const string YES = "Yes";
        const string NO = "No";
        const string ACCOUNT_NUMBER_OR_SORTCODE_IS_INVALID = "Account number or sortcode is invalid";
        const string THE_FIELD_REQUIRES_NUMBERS_ONLY = "The field requires numbers only";

        private readonly ICashBenefitClient _cashBenefitClient;

        /// <summary>
        /// Holds a placeholder from the constructor until Prepare replaces it. Its SessionId and
        /// TransactionId go into the save request, and the whole object is passed on to the
        /// available-benefits page.
        /// </summary>
        private CashBenefitParameter _cashBenefitParameter;
        /// <summary>
        /// Taken from the parameter's Data in Prepare. When it is null, Init fills no fields and
        /// leaves HasBankDetails false.
        /// </summary>
        private ClaimBankDetailsDto _claimBankDetails;

        private bool _hasBankDetails;
        private bool _canChangePaymentDetails;
        /// <summary>
        /// Set by the clear-fields command or when Decision becomes "No", and reset when Decision becomes "Yes". While it is
        /// false, Next skips the save call and navigates straight on.
        /// </summary>
        private bool _wasManulaEnterBankDetails;
        /// <summary>
        /// Raw flag set by CheckDecisionIsNotEmpty. The public getter also requires
        /// _hasBankDetails, so the message only appears when there are stored details to confirm.
        /// </summary>
        private bool _displayRequiredDecisionMsg;
        private bool _showPartOfValue;
        /// <summary>
        /// Stored payee values captured once in Init. A Yes decision copies them back into the
        /// editable fields, and the sort code copy also stands in for a masked sort code.
        /// </summary>
        private string _initAccountNumber;
        private string _initSortCode;
        private string _initAccountName;
        private string _areTheAboveBankAccountDetailsCorrectMessage;
        private string _accountNumber;
        private string _sortCode;
        private string _accountName;
        private string _errorTextAccountNumber;
        private string _errorTextSortCode;
        private string _errorTextAccountName;
        private string _infoMsg;
        private string _decision;

        public CashBenefitBankDetailsPageModel(IMvxNavigationService navigationService, ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;

            _cashBenefitClient = cashBenefitClient;

            AcceptableSource = new[] { YES, NO };

            // Placeholder so the field is never null before Prepare runs.
            _cashBenefitParameter = new CashBenefitParameter();
        }

        #region Properties

        public bool HasBankDetails
        {
            get => _hasBankDetails;
            set
            {
                _hasBankDetails = value;
                RaisePropertyChanged(nameof(HasBankDetails));
                // DisplayRequiredDecisionMsg is raised too because its getter depends on
                // _hasBankDetails.
                RaisePropertyChanged(nameof(DisplayRequiredDecisionMsg));
            }
        }

        public bool DisplayRequiredDecisionMsg
        {
            // With no stored details this is always false, so Next treats the decision as made
            // even though the picker was never used.
            get => _displayRequiredDecisionMsg && _hasBankDetails;
            set
            {
                _displayRequiredDecisionMsg = value;
                RaisePropertyChanged(nameof(DisplayRequiredDecisionMsg));
            }
        }

        public bool CanChangePaymentDetails
        {
            get => _canChangePaymentDetails;
            set
            {
                _canChangePaymentDetails = value;
                RaisePropertyChanged(nameof(CanChangePaymentDetails));
            }
        }

        public string AreTheAboveBankAccountDetailsCorrectMessage
        {
            get => _areTheAboveBankAccountDetailsCorrectMessage;
            set
            {
                _areTheAboveBankAccountDetailsCorrectMessage = value;
                RaisePropertyChanged(nameof(AreTheAboveBankAccountDetailsCorrectMessage));
            }
        }

        public string AccountNumber
        {
            get => _accountNumber;
            set
            {
                _accountNumber = value;
                // Editing a field clears its error text, so a validation message lasts only until
                // the next change. Setting the fields from Decision or ClearFields clears the
                // errors as well.
                ErrorTextAccountNumber = null;
                RaisePropertyChanged(nameof(AccountNumber));
            }
        }

        public string SortCode
        {
            get => _sortCode;
            set
            {
                _sortCode = value;
                ErrorTextSortCode = null;
                RaisePropertyChanged(nameof(SortCode));
            }
        }

        public string AccountName
        {
            get => _accountName;
            set
            {
                ErrorTextAccountName = null;
                _accountName = value;
                RaisePropertyChanged(nameof(AccountName));
            }
        }

        public string ErrorTextAccountNumber
        {
            get => _errorTextAccountNumber;
            set
            {
                _errorTextAccountNumber = value;
                RaisePropertyChanged(nameof(ErrorTextAccountNumber));
            }
        }

        public string ErrorTextSortCode
        {
            get => _errorTextSortCode;
            set
            {
                _errorTextSortCode = value;
                RaisePropertyChanged(nameof(ErrorTextSortCode));
            }
        }

        public string ErrorTextAccountName
        {
            get => _errorTextAccountName;
            set
            {
                _errorTextAccountName = value;
                RaisePropertyChanged(nameof(ErrorTextAccountName));
            }
        }

        public string InfoMsg
        {
            get => _infoMsg;
            set
            {
                _infoMsg = value;
                RaisePropertyChanged(nameof(InfoMsg));
            }
        }

        public string[] AcceptableSource { get; set; }

        public string Decision
        {
            get => _decision;
            set
            {
                _decision = value;
                // Updates the required-decision flag first, so choosing any value hides the
                // message and clearing the value shows it.
                CheckDecisionIsNotEmpty();
                RaisePropertyChanged(nameof(Decision));

                // "No" empties the fields so new details must be typed, and marks the entry as manual so Next will save. "Yes" restores the values
                // captured in Init and marks the entry as not manual, so Next will not save.
                if (NO.Equals(_decision))
                {
                    ShowPartOfValue = false;
                    AccountNumber = null;
                    SortCode = null;
                    AccountName = null;
                    _wasManulaEnterBankDetails = true;
                }
                else if (YES.Equals(_decision))
                {
                    ShowPartOfValue = true;
                    AccountNumber = _initAccountNumber;
                    SortCode = _initSortCode;
                    AccountName = _initAccountName;
                    _wasManulaEnterBankDetails = false;
                }
                // CanAmendBankDetails depends on Decision and on the three fields. In this class
                // it is re-raised only here and in Init, so editing the fields alone does not
                // refresh it.
                RaisePropertyChanged(nameof(CanAmendBankDetails));
            }
        }

        /// <summary>
        /// Fields can be amended unless the decision is empty or Yes and all three fields hold
        /// text. For example, Decision "No" gives true, and Decision null with a blank AccountName
        /// also gives true. Stored details with no decision, or with Yes, give false.
        /// </summary>
        public bool CanAmendBankDetails
        {
            get
            {
                bool canAmendBankDetail = true;
                if (string.IsNullOrWhiteSpace(Decision) || YES.Equals(Decision))
                {
                    if (!string.IsNullOrWhiteSpace(AccountNumber) && !string.IsNullOrWhiteSpace(SortCode) && !string.IsNullOrWhiteSpace(AccountName))
                        canAmendBankDetail = false;
                }

                return canAmendBankDetail;
            }
        }

        public bool ShowPartOfValue
        {
            get => _showPartOfValue;
            set
            {
                _showPartOfValue = value;
                RaisePropertyChanged(nameof(ShowPartOfValue));
            }
        }
        #endregion Properties

        #region Commands

        public ICommand NextCommand { get => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand)); }
        private ICommand _nextCommand;
        /// <summary>
        /// Runs through one of two paths. If payment details can change, it validates, then either
        /// saves and navigates or just navigates. Otherwise it leaves the claim flow for the tabbed
        /// menu.
        /// </summary>
        private async void ExecuteNextCommand()
        {
            if (CanChangePaymentDetails)
            {
                // Recomputed here so the required-decision message shows even if the picker was
                // never touched.
                CheckDecisionIsNotEmpty();

                // Validation runs before the decision check so that every field error is set in
                // the same pass.
                bool isValid = ValidBankDetails();
                bool decisionMade = !DisplayRequiredDecisionMsg;

                if(isValid && decisionMade)
                {
                    // When false, the fields still hold the stored details, so nothing is saved
                    // and the page moves straight on.
                    if (_wasManulaEnterBankDetails)
                    {
                        // A masked sort code is swapped for the stored one before the dashes are
                        // removed. For example, "12-34-56" is sent as "123456".
                        var sortCode = GetSortcodeWithoutMask(SortCode, _initSortCode).sortcode;
                        sortCode = sortCode.Replace("-", string.Empty);

                        var accountNumber = GetAccountNumberWithoutMask(AccountNumber).accountNumber;
                        var response = await SaveClaimBankDetailsAsync(ContractId.Value, sortCode, accountNumber, AccountName);

                        // A null response means the call failed and the failure was already
                        // handled in SaveClaimBankDetailsAsync, so the page stays where it is.
                        if (response != null)
                        {
                            if(response.Success)
                            {
                                await _MvxNavigationService.Navigate<CashBenefitAvailableBenefitsPageModel, CashBenefitParameter>(_cashBenefitParameter);
                            }
                            else
                            {
                                // The service result does not single out one field, so both fields
                                // show the same message.
                                ErrorTextAccountNumber = ACCOUNT_NUMBER_OR_SORTCODE_IS_INVALID;
                                ErrorTextSortCode = ACCOUNT_NUMBER_OR_SORTCODE_IS_INVALID;
                            }
                        }
                    }
                    else
                    {
                        await _MvxNavigationService.Navigate<CashBenefitAvailableBenefitsPageModel, CashBenefitParameter>(_cashBenefitParameter);
                    }
                }
            }
            else
            {
                // Navigation to the tabbed menu is posted to the UI thread through Xamarin.Forms'
                // Device dispatcher.
                Device.BeginInvokeOnMainThread( async () =>
                {
                    await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
                });
            }
        }

        public ICommand ClearFieldsCommand { get => _clearFieldsCommand ?? (_clearFieldsCommand = new Command(ExecuteClearFieldsCommand)); }
        private ICommand _clearFieldsCommand;
        private void ExecuteClearFieldsCommand()
        {
            // Acts only while the entry is not yet manual. It blanks the fields and sets the flag
            // so Next will save, and further calls do nothing until a Yes decision resets the
            // flag.
            if (!_wasManulaEnterBankDetails)
            {
                SortCode = string.Empty;
                AccountNumber = string.Empty;
                AccountName = string.Empty;
                _wasManulaEnterBankDetails = true;
            }
        }

        #endregion Commands

        #region Inherited

        public override void Prepare(CashBenefitParameter<ClaimBankDetailsDto> parameter)
        {
            base.Prepare(parameter);
            // Replaces the constructor's placeholder, so the session and transaction ids of
            // earlier steps carry forward.
            _cashBenefitParameter = parameter;
            _claimBankDetails = parameter.Data;
        }

        public override Task Initialize()
        {
            return Init();
        }

        async Task Init()
        {
            // Busy state covers both the field setup and the steps request, and it is cleared at
            // the end.
            await _BusyManager.SetBusy();

            if(_claimBankDetails != null)
            {
                AreTheAboveBankAccountDetailsCorrectMessage = _claimBankDetails.AreTheAboveBankAccounDetailsCorrectMessage;

                if (_claimBankDetails.PayablesDetails != null)
                {
                    ShowPartOfValue = true;

                    // The chained assignment fills the editable field and its restore copy from
                    // the same stored value.
                    AccountNumber = _initAccountNumber = _claimBankDetails.PayablesDetails.AccountNumber;
                    SortCode = _initSortCode = _claimBankDetails.PayablesDetails.Sortcode;
                    AccountName = _initAccountName = _claimBankDetails.PayablesDetails.AccountName;

                    HasBankDetails = true;

                    // CanAmendBankDetails is raised after all three fields are set, so it is
                    // evaluated against the complete stored values.
                    await RaisePropertyChanged(nameof(CanAmendBankDetails));
                }
                else
                    HasBankDetails = false;

                // This decides which branch Next takes later: the save/continue path or the tabbed
                // menu.
                CanChangePaymentDetails = _claimBankDetails.CanChangePaymentDetails;

                var bankAccountInfo = _claimBankDetails.BankAccountDetailsMissingAndCannotBeAddedMessages;
                // The missing-details messages take precedence and are joined with a blank line
                // between them. Only if there are none is the speed-of-payment text shown,
                // followed by the update-details text.
                if (bankAccountInfo != null && bankAccountInfo.Any())
                {
                    InfoMsg = string.Join(Environment.NewLine + Environment.NewLine, bankAccountInfo);
                }
                else if(!string.IsNullOrWhiteSpace(_claimBankDetails.SpeedyOfPaymenyMessage))
                {
                    InfoMsg = _claimBankDetails.SpeedyOfPaymenyMessage + Environment.NewLine + Environment.NewLine + _claimBankDetails.UpdateBankDetailsMessage;
                }
            }

            // Reports this page as the "ClaimPayment" step, together with the claim ids from the
            // parameter. The result drives the progress indicator, which is left as it is when the
            // response is null.
            var stepsResponse = await LoadStepsCashBenefitAsync(_cashBenefitClient, new StepsRequest
            {
                ClaimContractId = _cashBenefitParameter.ClaimContractId,
                ClaimId = _cashBenefitParameter.ClaimId,
                ContractId = ContractId.Value,
                CurrentStep = "ClaimPayment"
            });

            if (stepsResponse != null)
            {
                FullProgress = stepsResponse.TotalNumberOfSteps;
                Progress = stepsResponse.CurrentStepIndex;
            }

            await _BusyManager.SetUnBusy();
        }
        #endregion Inherited

        #region Service Request
        /// <summary>
        /// Sends the details with the session and transaction ids from the parameter and clears
        /// busy before checking the outcome. It returns the entity on success; otherwise it passes
        /// the response to ValidateFailedServiceRequest, logs the message and returns null.
        /// </summary>
        private async Task<PendingChangeDto> SaveClaimBankDetailsAsync(int contractId, string sortcode, string accountNumber, string accountName)
        {
            await _BusyManager.SetBusy();

            var request = new SaveClaimBankDetailsRequest
            {
                ContractId = contractId,
                AccountName = accountName,
                AccountNumber = accountNumber,
                Sortcode = sortcode,
                SessionId = _cashBenefitParameter.SessionId,
                ClaimTransactionId = _cashBenefitParameter.TransactionId
            };

            var response = await _cashBenefitClient.SaveClaimBankDetails(request);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SaveClaimBankDetailsAsync:{Message}", response.ResponseMessage);
            return null;
        }
        #endregion Service Request

        #region Private Methods
        /// <summary>
        /// Checks all three fields without stopping at the first failure, so each field gets its
        /// own error text, and the result is the AND of every check. A masked account number or
        /// sort code skips its checks entirely, while the account name is always checked.
        /// </summary>
        private bool ValidBankDetails()
        {
            bool isValid = true;

            // Account Number
            (string accountNumber, bool enableInputValid) accountNumberResult = GetAccountNumberWithoutMask(AccountNumber);
            if (accountNumberResult.enableInputValid)
            {
                if (string.IsNullOrWhiteSpace(accountNumberResult.accountNumber))
                {
                    isValid = false;
                    ErrorTextAccountNumber = ERROR_REQUIRED;
                }
                else
                {
                    bool validAccountNumber = ValidHelper.AccountNumberValid(accountNumberResult.accountNumber);
                    // The digits-only check below runs only after the format check passes, and it
                    // may then replace the error text. So at most one message shows per field.
                    ErrorTextAccountNumber = validAccountNumber ? null : ACCOUNT_NUMBER_OR_SORTCODE_IS_INVALID;
                    isValid &= validAccountNumber;

                    if (validAccountNumber)
                    {
                        bool requireNumbers = ValidHelper.RequiredNumbersOnly(accountNumberResult.accountNumber, "");
                        ErrorTextAccountNumber = requireNumbers ? null : THE_FIELD_REQUIRES_NUMBERS_ONLY;
                        isValid &= requireNumbers;
                    }
                }
            }

            // Account Name
            bool validAccountName = ValidHelper.AccountNameValid(AccountName);
            ErrorTextAccountName = validAccountName ? null : ERROR_REQUIRED;
            isValid &= validAccountName;

            // Sortcode
            (string sortcode, bool enableInputValid) sortCodeResult = GetSortcodeWithoutMask(SortCode, _initSortCode);
            if (sortCodeResult.enableInputValid)
            {
                if (string.IsNullOrWhiteSpace(sortCodeResult.sortcode))
                {
                    isValid = false;
                    ErrorTextSortCode = ERROR_REQUIRED;
                }
                else
                {
                    bool validSortCode = ValidHelper.SortcodeValid(sortCodeResult.sortcode);
                    ErrorTextSortCode = validSortCode ? null : ACCOUNT_NUMBER_OR_SORTCODE_IS_INVALID;
                    isValid &= validSortCode;

                    if (validSortCode)
                    {
                        // Unlike the account number check, "-" is passed here, matching the dashed
                        // sort code format.
                        bool requireNumbers = ValidHelper.RequiredNumbersOnly(sortCodeResult.sortcode, "-");
                        ErrorTextSortCode = requireNumbers ? null : THE_FIELD_REQUIRES_NUMBERS_ONLY;
                        isValid &= requireNumbers;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Returns the value to use and whether to validate it. For example, "" gives ("", true),
        /// so validation reports it as required; "**-**-56" counts as masked and gives
        /// (initSortcode, false); "12-34-56" gives ("12-34-56", true).
        /// </summary>
        private (string sortcode, bool enableInputValid) GetSortcodeWithoutMask(string sortcode, string initSortcode)
        {
            if (string.IsNullOrEmpty(sortcode))
                return (string.Empty, true);

            if (sortcode.Contains("**-**-"))
                return (initSortcode, false);
            else
                return (sortcode, true);
        }

        /// <summary>
        /// Any value containing "****" counts as masked and is returned unchanged with validation
        /// off. For example, "****1234" gives ("****1234", false), and null gives ("", true).
        /// </summary>
        private (string accountNumber, bool enableInputValid) GetAccountNumberWithoutMask(string accountNumber)
        {
            if (string.IsNullOrEmpty(accountNumber))
                return (string.Empty, true);

            if (accountNumber.Contains("****"))
                return (accountNumber, false);
            else
                return (accountNumber, true);
        }

        void CheckDecisionIsNotEmpty()
        {
            // Only blank or whitespace counts as missing; any other text, including an unexpected
            // value, counts as a decision.
            DisplayRequiredDecisionMsg = string.IsNullOrWhiteSpace(Decision);
        }
        #endregion Private Methods
    }
}
