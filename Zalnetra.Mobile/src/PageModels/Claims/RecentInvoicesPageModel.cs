/*
 * Lists the invoices that belong to one claim. Prepare takes the claim summary passed in by
 * navigation, keeps its id for the fetch and shows its reference and condition. ViewAppeared then
 * requests that claim's invoices and publishes them as an array. Tapping an invoice passes the
 * same invoice object on to the invoice detail page, whose Prepare reads its id, date and provider
 * name.
 */
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class RecentInvoicesPageModel : BasePageModel<CustomerClaimDto>
    {
        private readonly IPolicyClient _policyClient;

        public RecentInvoicesPageModel(IMvxNavigationService navigationService,
                                        IPolicyClient policyClient) : base(navigationService)
        {
            PageTitle = "Invoices";
            _policyClient = policyClient;
        }

        private int _claimId;
        /// <summary>
        /// Runs before ViewAppeared, which builds its request from the _claimId stored here.
        /// </summary>
        public override void Prepare(CustomerClaimDto parameter)
        {
            _claimId = parameter.ClaimId;
            ClaimReference = parameter.ClaimReference;
            Condition = parameter.ConditionDescription;
        }

        public override async void ViewAppeared()
        {
            var request = new ClaimInvoicesRequest()
            {
                ClaimId = _claimId
            };

            // Reloaded every time the view appears; a failed load sets the list to null, which
            // clears any earlier results.
            InvoicesList = await LoadCustomerInvoices(request);
            base.ViewAppeared();
        }

        private string _claimReference;

        public string ClaimReference
        {
            get => _claimReference;
            set
            {
                _claimReference = value;
                RaisePropertyChanged();
            }
        }

        private string _condition;

        public string Condition
        {
            get => _condition;
            set
            {
                _condition = value;
                RaisePropertyChanged();
            }
        }

        private CustomerInvoiceDto[] _invoicesList;

        public CustomerInvoiceDto[] InvoicesList
        {
            get => _invoicesList;
            set
            {
                _invoicesList = value;
                RaisePropertyChanged();
            }
        }
        private ICommand _invoicesItemTappedCommand;

        public ICommand InvoicesItemTappedCommand =>
           _invoicesItemTappedCommand = _invoicesItemTappedCommand ?? new Command<CustomerInvoiceDto>(async x => await HandleInvoiceItemTappedCommand(x));
        /// <summary>
        /// The tapped invoice arrives as the command parameter and is forwarded unchanged as the
        /// navigation parameter.
        /// </summary>
        private async Task HandleInvoiceItemTappedCommand(CustomerInvoiceDto item)
        {
            await _MvxNavigationService.Navigate<InvoicePageModel, CustomerInvoiceDto>(item);

        }
        private async Task<CustomerInvoiceDto[]> LoadCustomerInvoices(ClaimInvoicesRequest requestData)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerInvoices(requestData);
            await _BusyManager.SetUnBusy();

            // The null-conditional returns null when a successful response carries no entity, so
            // callers see the same result as after a failure.
            if (response.DidSucceed)
                return response.Entity?.ToArray();

            // A failure runs the shared failure handling and is logged before the method returns
            // null.
            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadCustomerInvoices:{Message}", response.ResponseMessage);
            return null;
        }
    }
}
