/*
 * Edits a customer's title and first, middle and last names. ViewAppeared loads the record, keeps
 * it as the live object the name properties read and write, and takes a snapshot with nulls turned
 * into empty strings. FieldsHaveBeenModified compares the live record against that snapshot. Save
 * requires first and last names, sends all four fields, and on success retakes the snapshot so the
 * page reads as unchanged. The name setters write straight into the loaded record, so they need a
 * load to have succeeded first.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModels.Users.EditPersonalDetails
{
    public class NamePageModel : BasePageModelEditMember
    {
        /// <summary>
        /// Live record that the name properties read and write; replaced on each successful load.
        /// </summary>
        EditPolicyCustomerDto _nameDetails;
        /// <summary>
        /// Snapshot of the last loaded or saved values, with nulls stored as empty strings.
        /// </summary>
        EditPolicyCustomerDto _nameDetailsInitial;
        string _fNameError;
        string _lNameError;
        bool _isEditable;
        string[] _titleSource;

        public override bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// The getter returns null before a load; the setter dereferences _nameDetails and throws
        /// if nothing was loaded.
        /// </summary>
        public string Title
        {
            get
            {
                return _nameDetails?.Title;
            }
            set
            {
                _nameDetails.Title = value;
                RaisePropertyChanged("Title");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }

        public string FName
        {
            get
            {
                return _nameDetails?.FirstName;
            }
            set
            {
                _nameDetails.FirstName = value;
                RaisePropertyChanged("FName");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }

        public string MName
        {
            get
            {
                return _nameDetails?.MiddleName;
            }
            set
            {
                _nameDetails.MiddleName = value;
                RaisePropertyChanged("MName");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }

        public string LName
        {
            get
            {
                return _nameDetails?.Surname;
            }
            set
            {
                _nameDetails.Surname = value;
                RaisePropertyChanged("LName");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }
        /// <summary>
        /// Setting an error message also raises FieldsHaveBeenModified, so anything bound to it is
        /// re-read.
        /// </summary>
        public string FNameError
        {
            get { return _fNameError; }
            set
            {
                _fNameError = value;
                RaisePropertyChanged("FNameError");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }
        public string LNameError
        {
            get { return _lNameError; }
            set
            {
                _lNameError = value;
                RaisePropertyChanged("LNameError");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }
        /// <summary>
        /// True when either required-field message is non-empty; Save checks it before sending
        /// anything.
        /// </summary>
        public bool HasValidateError
        {
            get
            {
                return !string.IsNullOrEmpty(FNameError) || !string.IsNullOrEmpty(LNameError);
            }
        }
        public string[] TitleSource
        {
            get { return _titleSource; }
            set
            {
                _titleSource = value;
                RaisePropertyChanged("TitleSource");
            }
        }

        public NamePageModel(IMvxNavigationService navigationService, IPolicyClient policyClient)
            : base(navigationService, policyClient)
        {
            PageTitle = "Name";
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            // CustomerId must have a value here; .Value on an empty nullable throws
            // InvalidOperationException.
            var responseData = await LoadCustomerName(CustomerId.Value);

            if (responseData != null)
            {
                _nameDetails = responseData;
                FillInitialFields(_nameDetails);

                // When the server gives no title list, the picker holds only the current title.
                TitleSource = responseData.Titles?.ToArray() ?? new[] { responseData.Title };

                IsEditable = responseData?.IsEditable ?? false;

                // Raised explicitly because _nameDetails was replaced directly, bypassing the
                // setters that would normally notify.
                await RaisePropertyChanged("Title");
                await RaisePropertyChanged("FName");
                await RaisePropertyChanged("MName");
                await RaisePropertyChanged("LName");

                // Shows the record's message as info text after the fields are filled.
                InfoMsg = responseData.Message;
            }
        }
        public override bool FieldsHaveBeenModified
        {
            get
            {
                // Nulls in the live record are read as empty strings to match the snapshot. For
                // example, a null Surname in the loaded record and in the live one compares ""
                // with "" and counts as unchanged. The non-short-circuit | evaluates all four
                // comparisons but gives the same result as ||.
                if (_nameDetailsInitial != null && _nameDetails != null)
                {
                    return _nameDetailsInitial.FirstName != (_nameDetails.FirstName ?? string.Empty) |
                       _nameDetailsInitial.Surname != (_nameDetails.Surname ?? string.Empty) |
                       _nameDetailsInitial.MiddleName != (_nameDetails.MiddleName ?? string.Empty) |
                       _nameDetailsInitial.Title != (_nameDetails.Title ?? string.Empty);
                }

                // False before any load, while no snapshot or live record exists.
                return false;
            }
        }

        protected async override Task Save()
        {
            // Errors are set afresh on each save, so a corrected field no longer blocks it.
            FNameError = null;
            LNameError = null;
            if (string.IsNullOrEmpty(FName))
            {
                FNameError = ERROR_REQUIRED;
            }
            if (string.IsNullOrEmpty(LName))
            {
                LNameError = ERROR_REQUIRED;
            }
            // Both fields are checked before this test, so the user sees every missing-field
            // message at once.
            if (!HasValidateError)
            {
                var updateNameRequest = new CustomerNameUpdateRequest
                {
                    CustomerId = CustomerId.Value,
                    FirstName = _nameDetails.FirstName,
                    MiddleName = _nameDetails.MiddleName,
                    Surname = _nameDetails.Surname,
                    Title = _nameDetails.Title,
                };

                var success = await UpdateName(updateNameRequest);
                // On success the snapshot is retaken from the current values, so
                // FieldsHaveBeenModified turns false. On failure the edits remain and still count
                // as modified.
                if (success)
                {
                    FillInitialFields(_nameDetails);
                    await RaisePropertyChanged("FieldsHaveBeenModified");
                }

            }
        }

        private async Task<EditPolicyCustomerDto> LoadCustomerName(int customerId)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerName(customerId);

            // The busy indicator is cleared before the success check, so it comes off on both
            // paths.
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerName:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task<bool> UpdateName(CustomerNameUpdateRequest name)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SaveCustomerName(name);

            await _BusyManager.SetUnBusy();

            // On success the message goes to InfoMsg and the server's Success flag is returned; a
            // failed call returns false after handling and logging.
            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling UpdateName:{Message}", response.ResponseMessage);
                return false;
            }
            return response.Entity.Success;
        }
        /// <summary>
        /// A null argument gives a snapshot with null fields, which the comparison treats
        /// differently from empty strings.
        /// </summary>
        private void FillInitialFields(EditPolicyCustomerDto nameDetails)
        {
            if (nameDetails == null)
            {
                _nameDetailsInitial = new EditPolicyCustomerDto();
                return;
            }
            _nameDetailsInitial = new EditPolicyCustomerDto
            {
                FirstName = nameDetails.FirstName ?? string.Empty,
                MiddleName = nameDetails.MiddleName ?? string.Empty,
                Surname = nameDetails.Surname ?? string.Empty,
                Title = nameDetails.Title ?? string.Empty,
            };
        }
    }
}
