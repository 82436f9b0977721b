/*
 * Shows the signed-in customer's personal details and routes to pages that edit each part. When
 * the view appears, ViewAppeared loads the details through the policy client on a background task
 * and stores the five sections in private fields. It then raises change notifications for every
 * derived property. The display strings, visibility flags and notification flags are all computed
 * from those fields on each read, so the view only refreshes them when notified. Each edit command
 * opens its own edit page, and the GP practice page also receives the stored postcode as a search
 * starting point.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using System;
using System.Threading.Tasks;
using ApplicationContext = Zalnetra.Mobile.Common.ApplicationContext;

namespace Zalnetra.Mobile.PageModels.Users
{
    public class PersonalDetailsPageModel : BasePageModel
    {
        #region Fields Declaration
        /// <summary>
        /// Client used only by LoadCustomerDetails, supplied through the constructor.
        /// </summary>
        private readonly IPolicyClient _policyClient;

        /// <summary>
        /// Sections from the last successful load. Each stays null until then, and every computed
        /// property below reads from them.
        /// </summary>
        private CustomerNameDto _name;
        private BirthdateDto _dob;
        private ContactDetailsDto _contactDetails;
        private CustomerAddressDto _address;
        private GpPracticeDto _gPPractice;

        #endregion

        #region Public Properties

        public string FullName
        {
            get
            {

                // Null when no name section has been loaded, since the null-conditional passes the
                // null through.
                return _name?.GetFullName(false);
            }

        }

        public string DisplayDobString
        {
            get
            {
                // Formats as a two-digit day, two-digit month and four-digit year separated by
                // slashes, and gives null before a load.
                return _dob?.DateOfBirth.ToString("dd/MM/yyyy");
            }

        }

        public string ContactDetails
        {
            get
            {
                // Mobile, home and work phone numbers and then email, one per line in that order.
                // How null entries are handled is left to JoinText.
                return JoinText(Environment.NewLine,
                    _contactDetails?.TelephoneMobile,
                    _contactDetails?.TelephoneHome,
                    _contactDetails?.TelephoneWork,
                    _contactDetails?.Email
                    );
            }

        }

        public string Address
        {
            get
            {
                // The last line pairs AddressLine4 with Postcode. String concatenation treats null
                // as empty, so with both null that line is a single space rather than null. With
                // "Town" and a postcode P, it is "Town P".
                return JoinText(Environment.NewLine,
                    _address?.AddressLine1,
                    _address?.AddressLine2,
                    _address?.AddressLine3,
                    _address?.AddressLine4 + " " + _address?.Postcode
                );
            }

        }
        public string GPPractice
        {
            get
            {
                // Same layout as Address, with the practice name added as the first line.
                return JoinText(Environment.NewLine,
                    _gPPractice?.Name,
                    _gPPractice?.AddressLine1,
                    _gPPractice?.AddressLine2,
                    _gPPractice?.AddressLine3,
                    _gPPractice?.AddressLine4 + " " + _gPPractice?.Postcode
                );
            }

        }
        /// <summary>
        /// Each notification flag is false while its section is null; otherwise it mirrors that
        /// section's HasNotification.
        /// </summary>
        public bool NameHasNotification { get { return _name != null && _name.HasNotification; } }
        public bool DOBHasNotification { get { return _dob != null && _dob.HasNotification; } }
        public bool ContactDetailsHasNotification { get { return _contactDetails != null && _contactDetails.HasNotification; } }
        public bool AddressHasNotification { get { return _address != null && _address.HasNotification; } }
        public bool GPPracticeHasNotification { get { return _gPPractice != null && _gPPractice.HasNotification; } }

        /// <summary>
        /// Each section is visible exactly when its data has been loaded.
        /// </summary>
        public bool NameIsVisible { get { return _name != null; } }
        public bool DOBIsVisible { get { return _dob != null; } }
        public bool ContactDetailsIsVisible { get { return _contactDetails != null; } }
        public bool AddressIsVisible { get { return _address != null; } }
        public bool GPPracticeIsVisible { get { return _gPPractice != null; } }


        #endregion

        #region Constructor

        public PersonalDetailsPageModel(IMvxNavigationService navigationService, IPolicyClient policyClient) : base(navigationService)
        {
            PageTitle = "My Details";
            _policyClient = policyClient;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Declared async void, so the view lifecycle does not wait for the load. Context ids that
        /// are missing are sent as -1. The fields are assigned before any notification, so bindings
        /// that re-read see the new data. When the load returns null, nothing is changed or raised,
        /// and earlier data stays on screen.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            // Runs the load and the notifications on a thread-pool task rather than on the calling
            // thread.
            await Task.Run(async () =>
            {

                int customerId = ApplicationContext.CustomerId.HasValue ? ApplicationContext.CustomerId.Value : -1;
                int contractId = ApplicationContext.ContractId.HasValue ? ApplicationContext.ContractId.Value : -1;
                var customerData = await LoadCustomerDetails(customerId, contractId);
                if (customerData != null)
                {
                    _name = customerData.Name;
                    _dob = customerData.DateOfBirth;
                    _contactDetails = customerData.ContactDetails;
                    _address = customerData.Address;
                    _gPPractice = customerData.GpPractice;

                    // The computed properties have no setters, so each one must be raised by name
                    // here for the view to update. There are fifteen in all: five display strings,
                    // five notification flags and five visibility flags.
                    await RaisePropertyChanged(nameof(FullName));
                    await RaisePropertyChanged(nameof(DisplayDobString));
                    await RaisePropertyChanged(nameof(Address));
                    await RaisePropertyChanged(nameof(ContactDetails));
                    await RaisePropertyChanged(nameof(GPPractice));

                    await RaisePropertyChanged(nameof(NameHasNotification));
                    await RaisePropertyChanged(nameof(DOBHasNotification));
                    await RaisePropertyChanged(nameof(ContactDetailsHasNotification));
                    await RaisePropertyChanged(nameof(AddressHasNotification));
                    await RaisePropertyChanged(nameof(GPPracticeHasNotification));
                    await RaisePropertyChanged(nameof(NameIsVisible));
                    await RaisePropertyChanged(nameof(DOBIsVisible));
                    await RaisePropertyChanged(nameof(ContactDetailsIsVisible));
                    await RaisePropertyChanged(nameof(AddressIsVisible));
                    await RaisePropertyChanged(nameof(GPPracticeIsVisible));
                }
            });
        }

        #endregion

        #region Commands
        /// <summary>
        /// Edit Name Command
        /// </summary>
        private System.Windows.Input.ICommand _editNameCommand;
        public System.Windows.Input.ICommand EditNameCommand
        {
            get
            {
                // Created on first read and cached, so every later read returns the same command
                // instance; the other edit commands follow the same pattern.
                if (_editNameCommand == null)
                    _editNameCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await GoToEditNamePage());

                return _editNameCommand;

            }
        }

        private async Task GoToEditNamePage()
        {
            await _MvxNavigationService.Navigate<NamePageModel>();
        }

        /// <summary>
        /// Edit DOB Command
        /// </summary>
        private System.Windows.Input.ICommand _editDOBCommand;
        public System.Windows.Input.ICommand EditDOBCommand
        {
            get
            {
                if (_editDOBCommand == null)
                    _editDOBCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await GoToEditDOBPage());

                return _editDOBCommand;

            }
        }

        private async Task GoToEditDOBPage()
        {
            await _MvxNavigationService.Navigate<DobPageModel>();
        }


        /// <summary>
        /// Edit Contact Details Command
        /// </summary>
        private System.Windows.Input.ICommand _editContactDetailsCommand;
        public System.Windows.Input.ICommand EditContactDetailsCommand
        {
            get
            {
                if (_editContactDetailsCommand == null)
                    _editContactDetailsCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await GoToEditContactDetailsPage());

                return _editContactDetailsCommand;

            }
        }

        private async Task GoToEditContactDetailsPage()
        {
            await _MvxNavigationService.Navigate<ContactDetailsPageModel>();
        }


        /// <summary>
        /// Edit Address Command
        /// </summary>
        private System.Windows.Input.ICommand _editAddressCommand;
        public System.Windows.Input.ICommand EditAddressCommand
        {
            get
            {
                if (_editAddressCommand == null)
                    _editAddressCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await GoToEditAddressPage());

                return _editAddressCommand;

            }
        }

        private async Task GoToEditAddressPage()
        {
            await _MvxNavigationService.Navigate<AddressPageModel>();
        }


        /// <summary>
        /// Edit GP Practice Command
        /// </summary>
        private System.Windows.Input.ICommand _editPracticeCommand;
        public System.Windows.Input.ICommand EditPracticeCommand
        {
            get
            {
                if (_editPracticeCommand == null)
                    _editPracticeCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await GoToEditPracticePage());

                return _editPracticeCommand;

            }
        }

        private async Task GoToEditPracticePage()
        {
            // Passes the customer's postcode so the practice search can start from it. The value
            // is null when no address has been loaded.
            var model = new GPPracticePageModelParameter()
            {
                SearchFromPostcode = _address?.Postcode
            };
            await _MvxNavigationService.Navigate<GPPracticePageModel, GPPracticePageModelParameter>(model);
        }
        #endregion

        #region Services

        /// <summary>
        /// Load the user's details
        /// </summary>
        private async Task<PolicyCustomerDetailsDto> LoadCustomerDetails(int customerId, int contractId)
        {
            // The busy indicator is shown before the request and cleared as soon as the response
            // arrives, before its result is examined, so it clears on both success and failure.
            await _BusyManager.SetBusy();

            var request = new CustomerDetailsRequest
            {
                ContractId = contractId,
                CustomerId = customerId

            };

            ServiceStatusMessage<PolicyCustomerDetailsDto> response = await _policyClient.LoadCustomerDetails(request);

            await _BusyManager.SetUnBusy();
            // On success the entity is returned. On failure the response goes through the base
            // handler, the message is logged, and null is returned, which ViewAppeared treats as
            // "keep the current data".
            if (response.DidSucceed) return response.Entity;

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerDetails:{Message}", response.ResponseMessage);

            return null;
        }
        #endregion

    }

}
