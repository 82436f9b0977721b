/*
 * Shows one claim. Prepare receives the claim id, requests the claim details through the policy
 * client and copies the returned fields into bindable properties. The invoices command then builds
 * a claim object from the stored id and the displayed fields, and navigates to the recent invoices
 * page with it. The command therefore depends on Prepare having run first.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class ClaimDetailsPageModel : BasePageModel<int>
    {
        /// <summary>
        /// Set in Prepare and read only by the invoices command, because no property exposes the
        /// id.
        /// </summary>
        private int _claimId;
        private string _claimReference;
        private string _condition;
        private string _providerName;
        private string _statusDescription;

        public ClaimDetailsPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Claim Details";
        }

        private ICommand _InvoicesCommand;
        public ICommand InvoicesCommand
        {
            get
            {
                // The command is created once, on the first read, so every binding that reads the
                // property gets the same instance.
                if (_InvoicesCommand == null)
                {
                    _InvoicesCommand = new Command(async () => { await InvoicesCommandAsync(); });
                }
                return _InvoicesCommand;
            }
        }
        /// <summary>
        /// Sends the values shown at the moment of the tap. A tap before Prepare's load returns
        /// carries the id but null text fields. ProviderName is not passed on.
        /// </summary>
        private async Task InvoicesCommandAsync()
        {
            var data = new CustomerClaimDto()
            {
                ClaimId = _claimId,
                ConditionDescription = Condition,
                ClaimReference = ClaimReference,
                StatusDescription = StatusDescription
            };

            await _MvxNavigationService.Navigate<RecentInvoicesPageModel, CustomerClaimDto>(data);
        }

        public string ClaimReference
        {
            get => _claimReference;
            set
            {
                _claimReference = value;
                RaisePropertyChanged(() => ClaimReference);
            }
        }

        public string Condition
        {
            get => _condition;
            set
            {
                _condition = value;
                RaisePropertyChanged(() => Condition);
            }
        }

        public string ProviderName
        {
            get => _providerName;
            set
            {
                _providerName = value;
                RaisePropertyChanged(() => ProviderName);
            }
        }

        public string StatusDescription
        {
            get => _statusDescription;
            set
            {
                _statusDescription = value;
                RaisePropertyChanged(() => StatusDescription);
            }
        }

        /// <summary>
        /// The id goes into the request together with the contract, customer and policy ids held by
        /// the base class. If the load fails, the text properties keep their previous values.
        /// </summary>
        public override async void Prepare(int parameter)
        {
            _claimId = parameter;

            var request = new ClaimDetailsRequest
            {
                ClaimId = parameter,
                ContractId = ContractId.Value,
                CustomerId = CustomerId.Value,
                PolicyId = PolicyId
            };

            var response = await LoadCustomerClaim(request);

            if (response != null)
            {
                Condition = response.conditionDescription;
                ClaimReference = response.claimReference;
                ProviderName = response.providerName;
                StatusDescription = response.statusDescription;
            }
        }

        /// <summary>
        /// Busy is cleared before the result is checked, so a failure still ends the busy state. On
        /// failure the base handler runs, the message is logged and null is returned, which Prepare
        /// treats as nothing to show.
        /// </summary>
        private async Task<ClaimDetailsDto> LoadCustomerClaim(ClaimDetailsRequest requestData)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadCustomerClaim(requestData);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadCustomerClaim:{Message}", response.ResponseMessage);

            return null;
        }
    }
}
