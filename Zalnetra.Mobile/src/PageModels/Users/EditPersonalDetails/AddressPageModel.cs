/*
 * Edits a customer's address on a policy. When the view appears, it loads the current address from
 * the policy client, keeps a copy as the baseline and shows it as one joined line. The search
 * command checks the postcode and turns the service result into selectable addresses, one per
 * house number. A selected address and a valid moving date let Save send an update request, and
 * FieldsHaveBeenModified compares the selection against the baseline. Each service call sets the
 * busy indicator around itself and hands failures to the base class's failed-request handling.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using Zalnetra.Mobile.Models;
using Zalnetra.Mobile.Common.Extensions.Strings;
using static Zalnetra.Mobile.Common.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.RestAPI;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;

namespace Zalnetra.Mobile.PageModels.Users.EditPersonalDetails
{
    public class AddressPageModel : BasePageModelEditMember
    {
        #region Constants
        /// <summary>
        /// Shown when DateMoving falls more than 30 days either side of the current UTC time, as
        /// checked in ValidateMovingDate.
        /// </summary>
        private const string ERROR_MOVING_DATE_NOT_VALID = "Please enter a date within 30 days of today.";
        /// <summary>
        /// Default postcode error, which ValidatePostCode may replace with the space message.
        /// </summary>
        private const string ERROR_POSTCODE_NOT_VALID = "Please enter a valid postcode.";
        #endregion

        #region Fields
        private string _postCodeError;
        private string _searchText;
        private string _address;
        private string _dateMovingError;
        private DateTime _dateMoving;
        #endregion

        #region Properties
        public string MovingDateDescription => "What date did you/are you going to move address?";
        public string ChangesDescription => "Please note this change will apply to all members on your policy/scheme.";

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        /// <summary>
        /// Each assignment reruns the date check, so DateMovingError updates as soon as a date is
        /// picked, and bindings on FieldsHaveBeenModified are refreshed.
        /// </summary>
        public DateTime DateMoving
        {
            get { return _dateMoving; }
            set
            {
                _dateMoving = value;
                ValidateMovingDate();
                RaisePropertyChanged(() => DateMoving);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        public string DateMovingError
        {
            get { return _dateMovingError; }
            set
            {
                _dateMovingError = value;
                RaisePropertyChanged(() => DateMovingError);
            }
        }

        public string PostCodeError
        {
            get { return _postCodeError; }
            set
            {
                _postCodeError = value;
                RaisePropertyChanged(() => PostCodeError);
            }
        }

        bool _isEditable;

        /// <summary>
        /// Baseline address built in ViewAppeared and overwritten after a successful save; it stays
        /// null if the load failed.
        /// </summary>
        AddressModel _initAddress;

        AddressModel _selectedAddress;

        /// <summary>
        /// Setting a selection re-raises FieldsHaveBeenModified, which is how picking a search
        /// result marks the page as changed.
        /// </summary>
        public AddressModel SelectedAddress
        {
            get { return _selectedAddress; }
            set
            {
                _selectedAddress = value;
                RaisePropertyChanged(() => SelectedAddress);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }

        AddressModel[] _addressSource;

        public AddressModel[] AddressSource
        {
            get { return _addressSource; }
            set
            {
                _addressSource = value;
                RaisePropertyChanged(() => AddressSource);
            }
        }

        /// <summary>
        /// The getter upper-cases the stored text and null stays null, so postcode validation sees
        /// the upper-case form while the typed text is kept unchanged.
        /// </summary>
        public string SearchText
        {
            get { return _searchText?.ToUpper(); }
            set
            {
                _searchText = value;

                RaisePropertyChanged(() => SearchText);
                RaisePropertyChanged(() => FieldsHaveBeenModified);
            }
        }
        #endregion

        #region Constructor
        public AddressPageModel(IMvxNavigationService navigationService, IPolicyClient policyClient) : base(navigationService, policyClient)
        {
            PageTitle = "Address";
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Declared async void because it overrides a void lifecycle method. CustomerId must have a
        /// value here, since reading Value on an empty nullable throws, and base ViewAppeared runs
        /// only after the load finishes.
        /// </summary>
        public override async void ViewAppeared()
        {
            var customerAddressDto = await LoadCustomerAddress(CustomerId.Value);

            // Null means the load failed and the failure was already handled, so the fields keep
            // their previous values.
            if (customerAddressDto != null)
            {
                IsEditable = customerAddressDto.IsEditable;

                this._initAddress = new AddressModel()
                {
                    AddressLine1 = customerAddressDto.AddressLine1,
                    AddressLine2 = customerAddressDto.AddressLine2,
                    AddressLine3 = customerAddressDto.AddressLine3,
                    AddressLine4 = customerAddressDto.AddressLine4,
                    Postcode = customerAddressDto.Postcode
                };


                Address = JoinText(", ", customerAddressDto?.AddressLine1,
                                            customerAddressDto?.AddressLine2,
                                            customerAddressDto?.AddressLine3,
                                            customerAddressDto?.AddressLine4,
                                            customerAddressDto?.Postcode);
            }

            base.ViewAppeared();
        }

        /// <summary>
        /// True only when both a baseline and a selection exist and at least one line or the
        /// postcode differs. Null and empty count as equal, so a baseline AddressLine2 of null
        /// against a selected AddressLine2 of "" is no change.
        /// </summary>
        public override bool FieldsHaveBeenModified
        {
            get
            {
                bool result = false;

                if (_initAddress != null && SelectedAddress != null)
                {
                    result |= (_initAddress.AddressLine1 ?? string.Empty) != (SelectedAddress.AddressLine1 ?? string.Empty);
                    result |= (_initAddress.AddressLine2 ?? string.Empty) != (SelectedAddress.AddressLine2 ?? string.Empty);
                    result |= (_initAddress.AddressLine3 ?? string.Empty) != (SelectedAddress.AddressLine3 ?? string.Empty);
                    result |= (_initAddress.AddressLine4 ?? string.Empty) != (SelectedAddress.AddressLine4 ?? string.Empty);
                    result |= (_initAddress.Postcode ?? string.Empty) != (SelectedAddress.Postcode ?? string.Empty);
                }

                return result;
            }
        }

        public override bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                RaisePropertyChanged(() => IsEditable);
            }
        }

        /// <summary>
        /// Nothing is sent unless the moving date passes, and the check also refreshes
        /// DateMovingError so the reason is shown.
        /// </summary>
        protected override async Task Save()
        {
            if (ValidateMovingDate())
            {
                // Missing lines are sent as empty strings, the address is always marked as not
                // foreign and the moving date becomes the effective date.
                CustomerAddressUpdateRequest updateRequest = new CustomerAddressUpdateRequest()
                {
                    //Address
                    AddressLine1 = _selectedAddress?.AddressLine1 ?? string.Empty,
                    AddressLine2 = _selectedAddress?.AddressLine2 ?? string.Empty,
                    AddressLine3 = _selectedAddress?.AddressLine3 ?? string.Empty,
                    AddressLine4 = _selectedAddress?.AddressLine4 ?? string.Empty,
                    Postcode = _selectedAddress?.Postcode,
                    CustomerId = CustomerId.Value,
                    ContractId = ContractId.Value,
                    IsForeignAddress = false,

                    EffectiveDate = DateMoving
                };

                bool isSaved = await SaveCustomerAddress(updateRequest);

                // After a save, the sent address becomes the new baseline. The selection is
                // cleared through the field rather than the property, so FieldsHaveBeenModified
                // then reads false. This step relies on _initAddress having been loaded in
                // ViewAppeared.
                if (isSaved == true)
                {
                    _initAddress.AddressLine1 = _selectedAddress.AddressLine1;
                    _initAddress.AddressLine2 = _selectedAddress.AddressLine2;
                    _initAddress.AddressLine3 = _selectedAddress.AddressLine3;
                    _initAddress.AddressLine4 = _selectedAddress.AddressLine4;
                    _initAddress.Postcode = _selectedAddress.Postcode;

                    _selectedAddress = null;

                    await RaisePropertyChanged(() => FieldsHaveBeenModified);

                }
            }
        }
        #endregion

        #region Commands

        Command<string> _searchCommand;

        public Command<string> SearchCommand
        {
            get
            {
                // Created on first access and reused, so every binding shares one command
                // instance.
                return _searchCommand ?? (_searchCommand = new Command<string>(x => Search(x)));
            }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Validation reads the SearchText property, while the query uses the text passed in by the
        /// command; an invalid postcode empties the result list.
        /// </summary>
        private async void Search(string searchText)
        {
            if (ValidatePostCode())
            {
                var response = await SearchAddress(searchText);

                // SearchAddress returns an empty result object instead of null when the call
                // fails, so this branch also runs in that case.
                if (response != null)
                {
                    var result = new List<AddressModel>();

                    if (response.HouseNos != null && response.HouseNos.Any())
                    {
                        // Each house number becomes its own entry, prefixed to AddressLine1. For
                        // example, HouseNos "12" and "" with AddressLine1 "High Street" give "12
                        // High Street" and "High Street".
                        response.HouseNos.ForEach(x =>
                        {
                            result.Add(new AddressModel()
                            {
                                AddressLine1 = string.IsNullOrWhiteSpace(x) ? response.AddressLine1 : x + " " + response.AddressLine1,
                                AddressLine2 = response.AddressLine2,
                                AddressLine3 = response.AddressLine3,
                                AddressLine4 = response.AddressLine4,
                                Postcode = response.Postcode,
                                HouseNos = x,
                            });
                        });
                    }
                    else
                    {
                        // With no house numbers, the single address from the response is offered
                        // as it is.
                        result.Add(new AddressModel()
                        {
                            AddressLine1 = response.AddressLine1,
                            AddressLine2 = response.AddressLine2,
                            AddressLine3 = response.AddressLine3,
                            AddressLine4 = response.AddressLine4,
                            Postcode = response.Postcode,
                        });
                    }

                    AddressSource = result?.ToArray();

                }
            }
            else
            {
                AddressSource = null;
            }
        }

        /// <summary>
        /// The busy state is cleared before the response is checked, so the indicator stops on
        /// success and failure alike. On success the service's message goes to InfoMsg, and on
        /// failure null is returned.
        /// </summary>
        private async Task<EditCustomerAddressDto> LoadCustomerAddress(int customerId)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerAddress(customerId);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;
                return response.Entity;
            }
            else
            {
                _Logger.Error("Error calling LoadCustomerAddress:{Message}", response.ResponseMessage);
                await ValidateFailedServiceRequest(response);
            }

            return null;
        }

        /// <summary>
        /// Returns the service's own Success flag when the call completes and false when the call
        /// fails. A successful save also sets IsEditable to false.
        /// </summary>
        private async Task<bool> SaveCustomerAddress(CustomerAddressUpdateRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SaveCustomerAddress(requestData);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;

                if (response.Entity.Success == true)
                {
                    IsEditable = false;
                }
            }
            else
            {
                _Logger.Error("Error calling SaveCustomerAddress:{Message}", response.ResponseMessage);
                await ValidateFailedServiceRequest(response);
                return false;
            }

            return response.Entity.Success;
        }

        /// <summary>
        /// A failed search returns a new empty result object, while the other two calls return null
        /// or false on failure.
        /// </summary>
        public async Task<AddressSearchResultDto> SearchAddress(string postcodeSearch)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchAddress(postcodeSearch);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            else
            {
                _Logger.Error("Error calling SearchAddress:{Message}", response.ResponseMessage);
                await ValidateFailedServiceRequest(response);
            }

            return new AddressSearchResultDto();
        }

        #endregion

        #region Validation
        /// <summary>
        /// Boundaries pass because both comparisons are strict. An unset DateMoving is
        /// DateTime.MinValue, which lies far before the window, so it fails until a date is chosen.
        /// </summary>
        private bool ValidateMovingDate()
        {
            if (DateMoving < DateTime.UtcNow.AddDays(-30) || DateMoving > DateTime.UtcNow.AddDays(30))
            {
                DateMovingError = ERROR_MOVING_DATE_NOT_VALID;
                return false;
            }
            else
            {
                DateMovingError = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Sets PostCodeError as a side effect, and setting it to null on success clears any
        /// earlier message.
        /// </summary>
        private bool ValidatePostCode()
        {
            if (!SearchText.IsValidPostCode())
            {
                PostCodeError = ERROR_POSTCODE_NOT_VALID;


                // When the text has no space, the space message replaces the general postcode
                // error; an empty field keeps the general one.
                if (SearchText?.Contains(" ") == false)
                {
                    PostCodeError = ValidationMessage.POSTCODE_SPACE_MSG;
                }
                return false;
            }
            else
            {
                PostCodeError = null;
                return true;
            }
        }
        #endregion
    }
}
