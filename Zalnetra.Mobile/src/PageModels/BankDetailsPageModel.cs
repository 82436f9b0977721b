/*
 * Backs the claims bank details screen: when the view appears it loads the customer's name,
 * account number and sort code through the policy client, and keeps a separate copy of them as a
 * baseline. Change tracking compares the edited object with that baseline. A field that still
 * shows the masked form of its original, such as ****5678, counts as unchanged. Saving sends the
 * original value for any still-masked field and strips dashes from the sort code. After a
 * successful save it takes a new baseline, so the page reads as unmodified again.
 */
using System;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.PageModels.Base;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Tools;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using MvvmCross.Commands;

namespace Zalnetra.Mobile.PageModels
{
    public class BankDetailsPageModel : BasePageModel<object>
    {
        #region Members

        /// <summary>
        /// Copy made by PrepareInitial after a load and after each successful save. It is the
        /// baseline for IsModifiedFields and supplies the real values when a field still holds its
        /// mask. It must be a different object from _bankDetails, because the property setters
        /// change that object in place.
        /// </summary>
        EditBankDetailsDto _bankDetailsInitial;
        bool _isEditable;
        /// <summary>
        /// Starts true so the page does not show a failed save before any save has run.
        /// </summary>
        bool _didSucceed = true;
        string _errorTextSortCode;
        string _errorTextAccountNumber;
        string _infoMsg;
        string _textDetails1;
        /// <summary>
        /// Set only by ClearFields and never reset there, so only the first clear has any effect.
        /// </summary>
        bool _isModified;
        EditBankDetailsDto _bankDetails;

        #endregion

        #region Enums

        private enum ModifiedPropertyEnum
        {
            AccountName,
            AccountNumber,
            SortCode,
        }

        #endregion

        #region Properties

        /// <summary>
        /// Swapping the whole object, on load or on clear, raises the three field properties so
        /// bound entries reread every value at once.
        /// </summary>
        public EditBankDetailsDto BankDetails
        {
            get { return _bankDetails; }
            set
            {
                _bankDetails = value;

                RaisePropertyChanged(() => SortCode);
                RaisePropertyChanged(() => AccountNumber);
                RaisePropertyChanged(() => AccountName);
            }
        }

        /// <summary>
        /// Built on first read and then cached. The built text is never blank, so the builder runs
        /// once per instance.
        /// </summary>
        public string TextDetails1
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_textDetails1))
                {
                    var sb = new StringBuilder();
                    sb.AppendLine("Your bank details used for claims payments");
                    sb.AppendLine();
                    sb.AppendLine("We provide settlement directly to the provider of treatment in most cases.");
                    sb.AppendLine();
                    sb.AppendLine("If you have paid your treatment or are claiming under a cash benefit (ie NHS cash benefit) this payment will be made directly into the bank account shown below.");
                    sb.AppendLine();
                    sb.AppendLine("Once the account details have been validated all subsequent claim payments for all members will be made into this account.");
                    sb.AppendLine();
                    sb.AppendLine("By completing these details you are agreeing to these terms and conditions.");

                    _textDetails1 = sb.ToString();                    
                }
                return _textDetails1;
            }                
        }

        public string TextDetails2
        {
            get { return "Please note that we are unable to make any payments to you until we have your bank details."; }
        }

        /// <summary>
        /// These masks and hide lengths feed IncludeMask. Each 'X' marks a digit position, any
        /// other character is a separator inserted at that index, and the first HideLength
        /// characters of the value become '*'.
        /// </summary>
        public string AccountNumberMask => "XXXXXXXX";

        public int AccountNumberHideLength => 4;

        public int AccountNumberMaxLenght => 8;

        public string SortCodeMask => "XX-XX-XX";

        public int SortCodeHideLength => 4;

        public int SortCodeMaxLenght => 8;
        

        /// <summary>
        /// Worked out again on every read rather than stored, so each setter that can change the
        /// result raises this property alongside its own.
        /// </summary>
        public bool FieldsHaveBeenModified
        {
            get
            {
                return IsModifiedFields();
            }                
        }

        public string AccountName
        {
            get
            {
                return BankDetails?.AccountName;
            }
            set
            {
                // If nothing has loaded yet, an empty object is created on demand, so a value
                // typed first is still kept.
                if (BankDetails == null)
                    BankDetails = new EditBankDetailsDto();

                BankDetails.AccountName = value;
                RaisePropertyChanged(() => AccountName);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        public string AccountNumber
        {
            get
            {
                return BankDetails?.AccountNumber;
            }
            set
            {
                if (BankDetails == null)
                    BankDetails = new EditBankDetailsDto();
                BankDetails.AccountNumber = value;
                RaisePropertyChanged(() => AccountNumber);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        public string SortCode
        {
            get
            {
                return BankDetails?.Sortcode;
            }
            set
            {
                if (BankDetails == null)
                    BankDetails = new EditBankDetailsDto();

                BankDetails.Sortcode = value;
                RaisePropertyChanged(() => SortCode);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        public string ErrorTextSortCode
        {
            get
            {
                return _errorTextSortCode;
            }
            set
            {
                _errorTextSortCode = value;
                RaisePropertyChanged(() => ErrorTextSortCode);
            }
        }

        public string ErrorTextAccountNumber
        {
            get
            {
                return _errorTextAccountNumber;
            }
            set
            {
                _errorTextAccountNumber = value;
                RaisePropertyChanged(() => ErrorTextAccountNumber);
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                RaisePropertyChanged(() => IsEditable);
            }
        }

        /// <summary>
        /// True while either field has an error text, and SaveBankDetails will not save in that
        /// case. An empty string counts as no error.
        /// </summary>
        public bool HasValidateError => !string.IsNullOrEmpty(ErrorTextSortCode) || !string.IsNullOrEmpty(ErrorTextAccountNumber);
        

        public string InfoMsg
        {
            get
            {
                return _infoMsg;
            }
            set
            {
                _infoMsg = value;
                RaisePropertyChanged(() => InfoMsg);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        public bool DidSucceed
        {
            get
            {
                return _didSucceed;
            }
            set
            {
                _didSucceed = value;
                RaisePropertyChanged(() => DidSucceed);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        #endregion

        public BankDetailsPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Claims Bank Details";
        }

        /// <summary>
        /// The baseline is taken only after the loaded object is assigned, and only when the load
        /// returned data. Until then IsModifiedFields has no baseline and reports false. A failed
        /// load leaves BankDetails null.
        /// </summary>
        public async override void ViewAppeared()
        {
            BankDetails = await LoadBankDetails();

            if (BankDetails != null)
                PrepareInitial(BankDetails);

            base.ViewAppeared();
        }

        /// <summary>
        /// Asks for confirmation only when edits would be lost. An unmodified page closes at once,
        /// and answering No keeps it open.
        /// </summary>
        protected async override Task ExecuteBackCommand()
        {
            var confirmClose = true;

            if (FieldsHaveBeenModified)
                confirmClose = await App.Current.MainPage.DisplayAlert("Confirm", "You have made changes. Do you want to cancel these changes?", "Yes", "No");

            if (confirmClose)
                await _MvxNavigationService.Close(this);
        }

        #region Commands

        IMvxCommand _saveOrReturnCommand;
        /// <summary>
        /// One button serves two roles: it saves when there are changes and otherwise closes the
        /// page. The command is created once and cached, so the binding keeps a single instance.
        /// </summary>
        public IMvxCommand SaveOrReturnCommand
        {
            get
            {
                if (_saveOrReturnCommand == null)
                    _saveOrReturnCommand = new MvxAsyncCommand(() => SaveOrReturn());

                return _saveOrReturnCommand;
            }
        }

        IMvxCommand _clearFieldsCommand;
        public IMvxCommand ClearFieldsCommand
        {
            get
            {
                if (_clearFieldsCommand == null)
                    _clearFieldsCommand = new MvxAsyncCommand(() => ClearFields());

                return _clearFieldsCommand;
            }
        }

        #endregion

        #region Methods

        async Task SaveOrReturn()
        {
            if (FieldsHaveBeenModified)
            {
                await SaveBankDetails();
                return;
            }

            await ReturnToMyMembership();
        }

        async Task ReturnToMyMembership()
        {
            await _MvxNavigationService.Close(this);
        }        

        /// <summary>
        /// Replaces the details with an empty object so all three fields blank out. Against a
        /// loaded baseline, the empty fields count as modified, so SaveOrReturn will then save
        /// instead of closing.
        /// </summary>
        Task ClearFields()
        {            
            if (!_isModified)
            {
                _isModified = true;
                BankDetails = new EditBankDetailsDto();
                return Task.FromResult(true);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Runs only when no field error text is set and all three validators pass; otherwise it
        /// returns without setting busy or sending a request. When the client reports the call as
        /// succeeded, the page copies the success flag and message from the response, and leaves
        /// editing enabled only if the save failed. Any other outcome is logged and passed to
        /// ValidateFailedServiceRequest.
        /// </summary>
        async Task SaveBankDetails()
        {
            if (!HasValidateError)
            {
                if (ValidBankDetails())
                {
                    await _BusyManager.SetBusy();
                    var reqParms = PrepareBankDetailsForSave(BankDetails);
                    var response = await _policyClient.SaveCustomerClaimBankDetails(reqParms);
                    if (response.DidSucceed)
                    {
                        DidSucceed = response.Entity.Success;
                        InfoMsg = response.Entity.Message;
                        IsEditable = !response.Entity.Success;
                        if(DidSucceed)
                        {
                            // The baseline must be refreshed before raising, or
                            // FieldsHaveBeenModified would still compare against the old values
                            // and stay true.
                            PrepareInitial(BankDetails);
                            await RaisePropertyChanged(() => FieldsHaveBeenModified);
                        }
                    }
                    else
                    {
                        _Logger.Error("Error calling Save:{Message}", response.ResponseMessage);
                        await ValidateFailedServiceRequest(response);
                    }
                    await _BusyManager.SetUnBusy();
                }                
            }
            return;
        }

        /// <summary>
        /// Clears the busy state before looking at the response, so both outcomes leave it cleared.
        /// On success the returned entity itself becomes BankDetails, which is why PrepareInitial
        /// copies it rather than keeping a reference. On failure it logs the error and returns
        /// null.
        /// </summary>
        async Task<EditBankDetailsDto> LoadBankDetails()
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadCustomerClaimBankDetails(CustomerId.Value);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed)
            {
                IsEditable = response.Entity.IsEditable;
                InfoMsg = response.Entity.Message;
                return response.Entity;
            }
            else
            {
                _Logger.Error("Error calling LoadBankDetails:{Message}", response.ResponseMessage);
                await ValidateFailedServiceRequest(response);
                return null;
            }                        
        }
        
        void PrepareInitial(EditBankDetailsDto bankDetails)
        {
            _bankDetailsInitial = new EditBankDetailsDto()
            {
                AccountName = bankDetails.AccountName,
                AccountNumber = bankDetails.AccountNumber,
                Sortcode = bankDetails.Sortcode
            };
        }

        /// <summary>
        /// Builds the save request from the edited object. A field still equal to the masked
        /// original is replaced by the stored original, so a sort code showing **-**-56 sends the
        /// stored 12-34-56. Returns null when no details are given.
        /// </summary>
        BankDetailsUpdateRequest PrepareBankDetailsForSave(EditBankDetailsDto bankDetails)
        {
            if (bankDetails != null)
            {
                var reqParms = new BankDetailsUpdateRequest();

                //if not modified will return mask then load initial
                if (bankDetails.AccountNumber == GetAccNumMask())                
                    reqParms.AccountNumber = _bankDetailsInitial.AccountNumber;
                else
                    reqParms.AccountNumber = bankDetails.AccountNumber;

                //if not modified will return mask then load initial
                if (bankDetails.Sortcode == GetSortCodeMask())                
                    reqParms.Sortcode = _bankDetailsInitial.Sortcode;
                else
                    reqParms.Sortcode = bankDetails.Sortcode;

                // Dashes are removed after either branch, so both 12-34-56 and 123456 are sent as
                // 123456.
                reqParms.Sortcode = reqParms.Sortcode.Replace("-", string.Empty);                
                reqParms.AccountName = bankDetails.AccountName;
                reqParms.CustomerId = CustomerId.Value;
                return reqParms;
            }
            return null;
        }
        
        /// <summary>
        /// Reports a change if any field differs from the baseline, and reports false when either
        /// object is missing. A non-empty account number or sort code equal to its mask is treated
        /// as untouched. With a baseline of 12345678, the values ****5678 and 12345678 give no
        /// change, while 87654321 does. An empty field is compared directly, so clearing a stored
        /// value counts as a change.
        /// </summary>
        bool IsModifiedFields()
        {
            bool ret = false;
            
            if(_bankDetails != null && _bankDetailsInitial != null)
            {
                ret |= _bankDetailsInitial.AccountName != _bankDetails.AccountName;

                if (!string.IsNullOrEmpty(_bankDetails.AccountNumber))
                {
                    var initMask = GetAccNumMask();

                    if (_bankDetails.AccountNumber != initMask)
                        ret |= _bankDetailsInitial.AccountNumber != _bankDetails.AccountNumber;
                }
                else                
                    ret |= _bankDetailsInitial.AccountNumber != _bankDetails.AccountNumber;

                if (!string.IsNullOrEmpty(_bankDetails.Sortcode))
                {
                    var initMask = GetSortCodeMask();

                    if (_bankDetails.Sortcode != initMask)
                        ret |= _bankDetailsInitial.Sortcode != _bankDetails.Sortcode;
                }
                else                
                    ret |= _bankDetailsInitial.Sortcode != _bankDetails.Sortcode;                

            }                        
            return ret;
        }
        
        string GetAccNumMask()
        {
            return IncludeMask(_bankDetailsInitial.AccountNumber, AccountNumberMask, AccountNumberHideLength);
        }

        string GetSortCodeMask()
        {
            return IncludeMask(_bankDetailsInitial.Sortcode, SortCodeMask, SortCodeHideLength);
        }

        /// <summary>
        /// Builds the display form of a stored value. For 12-34-56 with mask XX-XX-XX and hide
        /// length 4, the dashes are stripped to give 123456. The first four characters then become
        /// '*', giving ****56. A dash is inserted at index 2 to give **-**56, and another at index
        /// 5 to give **-**-56. An insert is skipped when that character is already at that position
        /// or the index lies past the end. The result is an empty string for a value shorter than
        /// the hide length, for an empty value, or when there is no baseline.
        /// </summary>
        string IncludeMask(string value, string mask, int hideLength)
        {
            string ret = string.Empty;

            if (_bankDetailsInitial != null && !string.IsNullOrEmpty(value))
            {
                if (value.IndexOf('-') > 0)
                    value = value.Replace("-", "");

                if (value.Length < hideLength)
                    return ret;

                var inserts = new Dictionary<int, char>();
                
                for (int i = 0; i < mask.Length; i++)
                    if (mask[i] != 'X')
                        inserts.Add(i, mask[i]);
                                
                ret = value.Remove(0, hideLength).Insert(0, new string('*', hideLength));
                                
                foreach (KeyValuePair<int, char> entry in inserts)                
                    if (ret.Length >= (entry.Key + 1))
                    {
                        string charAtPos = entry.Value.ToString();

                        if (ret.Substring(entry.Key, 1) != charAtPos)
                            ret = ret.Insert(entry.Key, charAtPos);
                    }                                                                                                
            }           
            return ret;
        } 

        /// <summary>
        /// The &amp;= operator evaluates each validator even after one has failed. A single alert
        /// covers any failure.
        /// </summary>
        bool ValidBankDetails()
        {
            bool ret = true;

            ret &= ValidHelper.AccountNumberValid(AccountNumber);            
            ret &= ValidHelper.AccountNameValid(AccountName);
            ret &= ValidHelper.SortcodeValid(SortCode);                            

            if (!ret)
                AlertHelper.ErrorDisplayAlert("The bank details you have entered are not in a valid format.", AlertType.Info);
            return ret;
        }

        #endregion
    }
}
