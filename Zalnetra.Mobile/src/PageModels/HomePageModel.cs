/*
 * Drives the home tab: each time the view appears it clears the shown customer fields and then
 * loads the current contract's membership card and customer details on a background task. The
 * loaded values are exposed as bindable properties such as protocol flag, healthcare partner,
 * customer number and bank-details visibility and notification. The busy indicator is raised and
 * lowered around each service call, and any exception leads to the error page. The card is
 * disabled while the page is hidden and re-enabled once loading ends. The commands open the
 * contact, personal-details, exclusions and bank-details pages.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using System.Windows.Input;
using Xamarin.Forms;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.PageModels.Scheme;
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;

namespace Zalnetra.Mobile.PageModels
{
    public class HomePageModel : BasePageModelNavBarPlan<object>
    {
        #region Constructor
        public HomePageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
            // The card starts disabled; ViewAppeared enables it after loading and ViewDisappeared
            // disables it again.
            CardEnabled = false;
        }
        /// <summary>
        /// The parameter is ignored; preparation only starts clearing the share folder.
        /// </summary>
        public override void Prepare(object parameter)
        {
            // Fire-and-forget, so Prepare returns at once; ClearShareFiles swallows its own
            // exceptions, so a failed cleanup cannot fault this call.
            Task.Run(ClearShareFiles);
        }



        #endregion Constructor
        #region Private Fields
        private bool _isProtocol;
        private bool _cardEnabled;
        private string _customerNumber;
        private string _underwritingTerm;
        private string _healthcarePartner;
        private bool _claimBankDetailsHasNotification;
        private ICommand _contactUsCommand;
        private ICommand _myContactDetailsCommand;
        private ICommand _personalExclusionsCommand;
        private ICommand _claimBankDetailsCommand;
        private ICommand _personalDetailsCommand;
        private bool _claimBankDetailsIsVisible;
        #endregion Private Fields
        #region Public Properties
        public bool IsProtocol {
            get { 
                return _isProtocol;
            }
            set {
                _isProtocol = value;
                RaisePropertyChanged("IsProtocol");
            }
        }
            
        public bool CardEnabled {
            get {
                return _cardEnabled;
            }
            set {
                _cardEnabled = value;
                // Every change of the card state is written to the debug log, including the one
                // made in the constructor.
                _Logger.Debug($"CardEnabled set to {value}");
                RaisePropertyChanged("CardEnabled");
            }
        }

        public string CustomerNumber {
            get {
                return _customerNumber;
            }
            set {
                _customerNumber = value;
                RaisePropertyChanged("CustomerNumber");
            }
        }

        public string UnderwritingTerm {
            get {
                return _underwritingTerm;
            }
            set {
                _underwritingTerm = value;
                RaisePropertyChanged("UnderwritingTerm");
            }
        }

        public string HealthcarePartner {
            get {
                return _healthcarePartner;
            }
            set {
                _healthcarePartner = value;
                RaisePropertyChanged("HealthcarePartner");
                // IsVisibleHealthcarePartner is computed from this field and has no setter, so its
                // change must be raised here by hand.
                RaisePropertyChanged("IsVisibleHealthcarePartner");
            }
        }

        public bool IsVisibleHealthcarePartner {
            get {
                // A null, empty or whitespace-only partner name hides the partner section.
                return !string.IsNullOrWhiteSpace(_healthcarePartner);
            }
        }

        public bool ClaimBankDetailsIsVisible {
            get {
                return _claimBankDetailsIsVisible;
            }
            set {
                _claimBankDetailsIsVisible = value;
                RaisePropertyChanged("ClaimBankDetailsIsVisible");
            }
        }

        public bool ClaimBankDetailsHasNotification {
            get {
                return _claimBankDetailsHasNotification;
            }
            set {
                _claimBankDetailsHasNotification = value;
                RaisePropertyChanged("ClaimBankDetailsHasNotification");
            }
        }

        #endregion Public Properties
        public override Task Initialize()
        {
            // Resets the bindings before the first display so no values from an earlier customer
            // are shown.
            ClearDetails();
            return base.Initialize();
        }
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            // Cleared again on every appearance, so the page shows the reset state until the new
            // data arrives.
            ClearDetails();
            // The loading runs on the thread pool, so the property setters below raise their
            // change notifications from that thread.
            await Task.Run(async () => {
                await _BusyManager.SetBusy();
                try {
                    // Data is loaded only when both a contract id and a customer id exist.
                    // Otherwise the page keeps its cleared values, but the card is still enabled
                    // below.
                    if (ContractId.HasValue) {
                        if (CustomerId.HasValue) {
                            var customerId = ApplicationContext.CustomerId.Value;
                            var contractId = ApplicationContext.ContractId.Value;
                            // The card and the details load one after the other. The card call
                            // fills IsProtocol, HealthcarePartner and CustomerNumber before the
                            // details are requested.
                            await this.LoadCustomerMembershipCard();
                            var details = await this.LoadCustomerDetails(customerId, contractId);
                            if (details != null) {
                                if (details?.ClaimBankDetails != null) {
                                    // The bank-details entry is shown only when the details
                                    // include ClaimBankDetails; otherwise it stays hidden from
                                    // ClearDetails.
                                    ClaimBankDetailsIsVisible = true;
                                    ClaimBankDetailsHasNotification = details.ClaimBankDetails.HasNotification;
                                }

                                // Re-notifies IsProtocol once the details have loaded. The value
                                // itself was set from the membership card.
                                await this.RaisePropertyChanged("IsProtocol");
                            }
                        }
                    }

                } catch (Exception e) {
                    _Logger.ErrorException("Error durring display of HomePageModel.", e);
                    // An exception from either load sends the user to the error page, and the
                    // finally block still clears the busy indicator.
                    this.NavigateToErrorPage();
                } finally {
                    await _BusyManager.SetUnBusy();
                }
            });
            // This runs after the background task has finished, whether it succeeded, failed or
            // loaded nothing.
            this.CardEnabled = true;
        }

        public override void ViewDisappeared()
        {
            // The card is disabled before the base handling and the clearing of fields.
            CardEnabled = false;
            base.ViewDisappeared();
            ClearDetails();
        }
        public ICommand ContactUsCommand {
            get {
                if (_contactUsCommand == null) {
                    _contactUsCommand = new Command(async () => await GoContactUs());
                }
                return _contactUsCommand;
            }
        }

        private async Task GoContactUs()
        {
            await _MvxNavigationService.Navigate<SendMessagePageModel>();
        }

        public ICommand MyContactDetailsCommand {
            get {
                if (_myContactDetailsCommand == null) {
                    _myContactDetailsCommand = new Command(async () => await GoToMyContactDetails());
                }
                return _myContactDetailsCommand;
            }
        }

        private async Task GoToMyContactDetails()
        {
            await _MvxNavigationService.Navigate<PersonalDetailsPageModel>();
        }

        public ICommand PersonalExclusionsCommand {
            get {
                if (_personalExclusionsCommand == null) {
                    _personalExclusionsCommand = new Command(async () => await GoToPersonalExclusions());
                }
                return _personalExclusionsCommand;
            }
        }

        private async Task GoToPersonalExclusions()
        {
            await _MvxNavigationService.Navigate<PersonalExclusionsPageModel>();
        }

        public ICommand ClaimBankDetailsCommand {
            get {
                if (_claimBankDetailsCommand == null) {
                    _claimBankDetailsCommand = new Command(async () => await this.GoToClaimBankDetails());
                }
                return _claimBankDetailsCommand;
            }
        }

        private async Task GoToClaimBankDetails()
        {
            await _MvxNavigationService.Navigate<BankDetailsPageModel>();
        }

        public ICommand PersonalDetailsCommand {
            get {
                if (_personalDetailsCommand == null) {
                    _personalDetailsCommand = new Command(async () => await this.GoToPersonalDetails());
                }
                return _personalDetailsCommand;
            }
        }

        private async Task GoToPersonalDetails()
        {
            await _MvxNavigationService.Navigate<PersonalDetailsPageModel>();
        }

        private async Task ClearShareFiles()
        {
            try {
                // The file helper is resolved from the IoC container at call time. Any exception
                // is ignored, so a failed cleanup has no effect on the page.
                await MvvmCross.Mvx.IoCProvider.Resolve<IFileHelper>().DeleteShareFolderContents();
            } catch (Exception) {

            }
        }

        private async Task LoadCustomerMembershipCard()
        {
            // Throws if ContractId is null; its only caller, ViewAppeared, checks HasValue before
            // calling it.
            var contractId = ContractId.Value;
            var response = await _policyClient.LoadCustomerMembershipCard(contractId);
            // Clears the busy indicator straight after the card call; LoadCustomerDetails sets it
            // busy again for its own request.
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed) {
                var customer = response.Entity;
                IsProtocol = customer.IsProtocol;
                HealthcarePartner = customer.HealthcarePartnerName;
                // CustomerNumber is set only here; ClearDetails does not reset it, so an earlier
                // number stays until a successful card load replaces it.
                CustomerNumber = customer.CustomerId.ToString();
                // The full name is kept in app-wide settings rather than on this model, so the
                // next line's notification is what prompts bindings to re-read it.
                App.Current.CustomerGlobalSettings.CurrentCustomerFullname = GetFullName(customer);
                await this.RaisePropertyChanged("CurrentCustomerFullname");
            } else {
                // On failure the response goes to ValidateFailedServiceRequest, and the
                // card-driven properties keep their cleared values.
                await ValidateFailedServiceRequest(response);
            }
        }

        /// <summary>
        /// Returns the details entity on success. On failure it hands the response to
        /// ValidateFailedServiceRequest, logs the response message and returns null, which
        /// ViewAppeared checks for.
        /// </summary>
        private async Task<PolicyCustomerDetailsDto> LoadCustomerDetails(int customerId, int contractId)
        {
            await _BusyManager.SetBusy();
            var request = new CustomerDetailsRequest {
                ContractId = contractId,
                CustomerId = customerId
            };
            var response = await _policyClient.LoadCustomerDetails(request);
            await _BusyManager.SetUnBusy();
            if (response.DidSucceed) {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerDetails:{Message}", response.ResponseMessage);
            return null;
        }

        private void ClearDetails()
        {
            // The backing fields are written directly, bypassing the setters, so no per-property
            // notification or CardEnabled log entry occurs. A single RaiseAllPropertiesChanged
            // then refreshes every binding.
            _claimBankDetailsHasNotification = false;
            _cardEnabled = false;
            _claimBankDetailsIsVisible = false;
            _healthcarePartner = string.Empty;
            // IsProtocol is reset to the app-wide IsProtocolProduct setting rather than to false.
            _isProtocol = App.Current.CustomerGlobalSettings.IsProtocolProduct;
            _underwritingTerm = string.Empty;
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Returns null for a null customer; otherwise it builds "Title FirstName Surname" joined
        /// by single spaces.
        /// </summary>
        private string GetFullName(CustomerMembershipdCardDto customer)
        {
            if (customer == null) {
                return null;
            }
            string fullname = customer.Title + " " + customer.FirstName + " " + customer.Surname;
            // Example: a 2-character title, 12-character first name and 16-character surname give
            // 2+1+12+1+16 = 32 characters, which is over 30, so the result becomes "Title Surname"
            // (19 characters).
            if(fullname?.Length > 30) {
                fullname = customer.Title + " " + customer.Surname;
            }
            return fullname;
        }
    }
}
