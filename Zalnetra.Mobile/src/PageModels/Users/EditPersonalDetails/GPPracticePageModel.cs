/*
 * Lets the customer change their GP practice. The flow is: pick a practice type, search practices
 * by text with an optional postcode, pick a result, and save. ViewAppeared fills the type options,
 * loads the current record, and selects the matching type, which runs a search with the current
 * text. Picking a result copies its id into _practiceId, and that id alone drives
 * FieldsHaveBeenModified and the shape of the save request. Each server call sets the busy
 * indicator around it and sends failures to ValidateFailedServiceRequest and the log.
 */
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zalnetra.Mobile.Models;

namespace Zalnetra.Mobile.PageModels.Users.EditPersonalDetails
{
    public class GPPracticePageModel : BasePageModelEditMember<GPPracticePageModelParameter>
    {
        private EditGpPracticeDto _gPPractice;
        private GpTypeItem _selectedGpType;
        private GpTypeItem[] _gPTypeSource;
        private bool _gPTypeError;

        /// <summary>
        /// Sent as PostcodeFrom with every search; holds an empty string when the parameter gave
        /// none.
        /// </summary>
        private string _searchFromPostcode;

        private string _searchText;
        /// <summary>
        /// Id of the chosen search result. Null whenever no result is selected, which means there
        /// is nothing to save.
        /// </summary>
        private int? _practiceId;
        private bool _isEditable;
        private GpPracticeSearchResultDto _selectedGpPracticeSearch;
        private GpPracticeSearchResultDto[] _gPPracticeSource;
        private Command<string> _searchCommand;

        public GpTypeItem GPType
        {
            get { return _selectedGpType; }
            set
            {
                // Setting a type clears its error, and a non-null type reruns the search with the
                // current SearchText, so changing type refreshes the results.
                _selectedGpType = value;
                GPTypeError = false;
                if (_selectedGpType != null)
                {
                    Search(SearchText);
                }

                RaisePropertyChanged("GPType");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }

        public GpTypeItem[] GPTypeSource
        {
            get { return _gPTypeSource; }
            set
            {
                _gPTypeSource = value;
                RaisePropertyChanged("GPTypeSource");
            }
        }
        public bool GPTypeError
        {
            get { return _gPTypeError; }
            set
            {
                _gPTypeError = value;
                RaisePropertyChanged("GPTypeError");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }
        public GpPracticeSearchResultDto SelectedGPPractice
        {
            get { return _selectedGpPracticeSearch; }
            set
            {
                _selectedGpPracticeSearch = value;
                // The id is copied here so that Save and FieldsHaveBeenModified depend only on
                // _practiceId.
                if (_selectedGpPracticeSearch != null)
                {
                    _practiceId = _selectedGpPracticeSearch.PracticeId;
                }
                else
                {
                    _practiceId = null;
                }

                RaisePropertyChanged("SelectedGPPractice");
                RaisePropertyChanged("FieldsHaveBeenModified");
            }
        }
        public GpPracticeSearchResultDto[] GPPracticeSource
        {
            get { return _gPPracticeSource; }
            set
            {
                _gPPracticeSource = value;
                RaisePropertyChanged("GPPracticeSource");
            }
        }

        public override int ThrottleMiliSeconds => 1000;

        public GPPracticePageModel(IMvxNavigationService navigationService, IPolicyClient policyClient)
            : base(navigationService, policyClient)
        {
            PageTitle = "GP Practice";
        }

        public override void Prepare(GPPracticePageModelParameter parameter)
        {
            base.Prepare(parameter);

            // Whitespace-only or missing postcodes become an empty string, so the request field is
            // never null.
            if (parameter != null && !string.IsNullOrWhiteSpace(parameter.SearchFromPostcode))
            {
                _searchFromPostcode = parameter.SearchFromPostcode;
            }
            else
            {
                _searchFromPostcode = string.Empty;
            }
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            // Built only on first appearance; later appearances reuse the same items.
            if (GPTypeSource == null)
            {
                GPTypeSource = new[]
                {
                    new GpTypeItem
                    {
                        PracticeTypeId = 1,
                    },
                    new GpTypeItem
                    {
                        PracticeTypeId = 2,

                    }
                };
            }
            // CustomerId must have a value here; .Value on an empty nullable throws
            // InvalidOperationException.
            var responseData = await LoadCustomerGpPractice(CustomerId.Value);

            _gPPractice = responseData;

            if (_gPPractice != null)
            {
                IsEditable = _gPPractice.IsEditable;

                // If no option matches the loaded PracticeTypeId, GPType becomes null and no
                // search runs. A match goes through the setter and triggers Search.
                GPType = GPTypeSource.FirstOrDefault(x => x.PracticeTypeId == _gPPractice.PracticeTypeId);

            }
            // Raised after the load whether or not it succeeded.
            await RaisePropertyChanged(nameof(IsEditable));
        }
        public override bool FieldsHaveBeenModified
        {
            get
            {
                // Only a chosen practice counts as a change. Typing search text or changing the
                // type does not enable saving, even though those setters raise this property.
                return _practiceId.HasValue;
            }
        }

        protected async override Task Save()
        {
            // Example: with practice 42 selected, the request carries PracticeId 42 and
            // PracticeNotFoundTypeId 0. With none selected, it carries PracticeId 0 and the chosen
            // type's id, which is read with .Value, so GPType and its PracticeTypeId must be set.
            var requestData = new GpPracticeUpdateRequest
            {
                CustomerId = CustomerId.Value,
                PracticeId = _practiceId.HasValue ? _practiceId.Value : 0,
                PracticeNotFoundTypeId = !_practiceId.HasValue ? GPType.PracticeTypeId.Value : 0,
            };

            await SaveCustomerGpPractice(requestData);
        }

        public override bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        public Command<string> SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new Command<string>(x => { Search(x); })); }
        }

        private async void Search(string searchText)
        {
            // The type error flag is recomputed on every call, so a search attempt without a type
            // shows the error.
            GPTypeError = GPType == null;

            // Returns without a request when no type is chosen or the text is null or empty; the
            // previous results stay listed.
            if (_selectedGpType == null || string.IsNullOrEmpty(searchText) || GPTypeError)
            {
                return;
            }

            // Clearing the selection also nulls _practiceId, so a new search disables saving until
            // a fresh result is picked.
            SelectedGPPractice = null;
            SearchText = searchText;

            searchText = searchText ?? string.Empty;

            var request = new GpPracticeSearchRequest
            {
                PracticeTypeId = _selectedGpType.PracticeTypeId ?? 0,
                SearchText = searchText,
                PostcodeFrom = _searchFromPostcode
            };

            var practices = await SearchGpPractice(request);

            // A failed search leaves the previous result list in place.
            if (practices != null)
            {
                GPPracticeSource = practices.ToArray();
            }
        }

        private async Task<EditGpPracticeDto> LoadCustomerGpPractice(int customerId)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerGpPractice(customerId);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                // On success the entity's message is shown as info text before the record is
                // returned.
                InfoMsg = response.Entity.Message;
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerGpPractice:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task<bool> SaveCustomerGpPractice(GpPracticeUpdateRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SaveCustomerGpPractice(requestData);

            await _BusyManager.SetUnBusy();

            // On success the selection is cleared and editing is switched off, so
            // FieldsHaveBeenModified turns false. The method returns the server's Success flag, or
            // false when the call failed.
            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;

                SelectedGPPractice = null;
                IsEditable = false;
                await RaisePropertyChanged("IsEditable");
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling SaveCustomerDateOfBirth:{Message}", response.ResponseMessage);
                return false;
            }
            return response.Entity.Success;
        }

        public async Task<List<GpPracticeSearchResultDto>> SearchGpPractice(GpPracticeSearchRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.SearchGpPractice(requestData);

            await _BusyManager.SetUnBusy();

            // Requires an entity as well as success; a successful response without one also goes
            // through failure handling and returns null.
            if (response.DidSucceed && response.HasEntity)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling SearchGpPractice:{Message}", response.ResponseMessage);
            return null;
        }
    }
}
