/*
 * Loads a customer's date of birth from the policy service into a working copy, keeps a snapshot
 * of it for change detection, and sends edits back through the same service. ViewAppeared fetches
 * the record, sets editability and the snapshot, then raises Dob. Save builds an update request
 * from the working copy. On success it retakes the snapshot, reloads the record and sets the
 * submitted flag. Both service helpers show the busy indicator around the call. On a failed call
 * they pass the response to the base handler, log it, and return null or false.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModels.Users.EditPersonalDetails
{

    /// <summary>
    /// Page model for the date of birth screen. After a successful save it reloads from the service
    /// and stops reporting changes.
    /// </summary>
    public class DobPageModel : BasePageModelEditMember
    {
        #region Private members
        /// <summary>
        /// Snapshot compared with _dobMember by FieldsHaveBeenModified. It is replaced at load and
        /// after a successful save.
        /// </summary>
        private EditPolicyCustomerDobDto _dobMemberInitial;
        /// <summary>
        /// Working copy bound to Dob. It is null when the load failed, which turns the Dob setter
        /// into a no-op.
        /// </summary>
        private EditPolicyCustomerDobDto _dobMember;
        private string _dobError;

        /// <summary>
        /// Set after a successful save so FieldsHaveBeenModified reports false. Reset each time the
        /// view appears.
        /// </summary>
        bool _isSubmitted;
        private bool _isEditable;
        #endregion

        #region Public Properties

        public override bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        public DateTime Dob
        {
            get
            {
                if (_dobMember != null)
                {
                    return _dobMember.DateOfBirth;
                }
                else
                {
                    // With no loaded data, DateTime.MinValue is shown, and the setter ignores
                    // input.
                    return DateTime.MinValue;
                }
            }
            set
            {
                if (_dobMember != null)
                {
                    _dobMember.DateOfBirth = value;
                    RaisePropertyChanged(nameof(Dob));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        public string DobError
        {
            get => _dobError;
            set
            {
                _dobError = value;
                RaisePropertyChanged(nameof(DobError));
            }
        }

        #endregion

        #region ctor
        public DobPageModel(IMvxNavigationService navigationService, IPolicyClient policyClient) : base(navigationService, policyClient)
        {
            PageTitle = "Date of Birth";
        }
        #endregion

        #region Public Methods

        public async override void ViewAppeared()
        {
            // Cleared before the load, so a screen visited again after a save reports edits again.
            _isSubmitted = false;
            base.ViewAppeared();

            var responseData = await LoadCustomerDateOfBirth(CustomerId.Value);
            _dobMember = responseData;

            // A failed load leaves the page read-only. Otherwise the service's own flag on the
            // loaded record decides.
            IsEditable = (responseData != null) && responseData.IsEditable;
            FillInitialFields(_dobMember);
            await RaisePropertyChanged(nameof(Dob));
            InfoMsg = responseData?.Message;
        }

        #endregion

        #region Protected Methods Overrides
        public override bool FieldsHaveBeenModified
        {
            get
            {
                // Always false after a submit until the view appears again, even if the date is
                // edited further.
                if (_dobMemberInitial != null && _dobMember != null && !_isSubmitted)
                {
                    // DateTime inequality compares the full value, so a different time of day on
                    // the same date also counts as a change.
                    return _dobMemberInitial?.DateOfBirth != _dobMember?.DateOfBirth;
                }

                return false;
            }
        }

        protected override async Task Save()
        {

            // Uses ContractId as well as CustomerId. The working copy must be loaded, or this
            // dereferences null.
            var dobMember = new CustomerBirthdateUpdateRequest
            {
                ContractId = ContractId.Value,
                CustomerId = CustomerId.Value,
                DateOfBirth = _dobMember.DateOfBirth
            };

            var success = await SaveCustomerDateOfBirth(dobMember);
            if (success)
            {
                // The snapshot is taken from the working copy before the reload, so it holds the
                // date that was just sent.
                FillInitialFields(_dobMember);

                //get updated DOB information
                _dobMember = await LoadCustomerDateOfBirth(CustomerId.Value);
                // Set only on a reported success. A save that returns false leaves the edit
                // counted as a change, so the user can retry.
                _isSubmitted = true;
            }
        }

        #endregion

        #region Private Methods

        private async Task<EditPolicyCustomerDobDto> LoadCustomerDateOfBirth(int customerId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadCustomerDateOfBirth(customerId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // The service message is shown on every successful load, including the reload
                // after a save, where it replaces the save message.
                InfoMsg = response.Entity.Message;
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerName:{Message}", response.ResponseMessage);
            return null;
        }
       
        private async Task<bool> SaveCustomerDateOfBirth(CustomerBirthdateUpdateRequest dobMember)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.SaveCustomerDateOfBirth(dobMember);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;
                // A call can succeed at the transport level but report Success false. Its message
                // is still shown, and Save then neither reloads nor retakes the snapshot.
                return response.Entity.Success;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling UpdateDob:{Message}", response.ResponseMessage);
            return false;
        }

        private void FillInitialFields(EditPolicyCustomerDobDto dobMember)
        {
            if (dobMember == null)
            {
                // With null input the snapshot is still non-null, so the FieldsHaveBeenModified
                // check can read it without failing. The check itself returns false while the
                // working copy is null.
                _dobMemberInitial = new EditPolicyCustomerDobDto();
                return;
            }
            _dobMemberInitial = new EditPolicyCustomerDobDto
            {
                DateOfBirth = dobMember.DateOfBirth,
            };
        }
        #endregion
    }
}
