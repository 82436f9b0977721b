/*
 * Lists a customer's claims and shows or hides two actions based on server answers. On each
 * appearance with a known customer id, it asks in turn whether remote GP and making a new claim
 * are available for the contract, then loads the claim list, all under the busy indicator. Tapping
 * a claim, through the SelectedClaim setter or the item command, opens the details page with the
 * claim id. The add command opens the claim type menu, and the remote GP command fetches the
 * contract's remote GP detail and opens its menu with it. Each service call returns null on
 * failure, after the shared failure handling and logging.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class ClaimsPageModel : BasePageModelNavBarPlan
    {
        /// <summary>
        /// Starts as an empty array so the list binding has something to show before the first load
        /// finishes.
        /// </summary>
        private CustomerClaimDto[] _claimsList = new CustomerClaimDto[0];

        private bool _isMakeANewClaimVisible;
        public bool IsMakeANewClaimVisible
        {
            get => _isMakeANewClaimVisible;
            set
            {
                _isMakeANewClaimVisible = value;
                RaisePropertyChanged(() => IsMakeANewClaimVisible);
            }
        }

        private bool _isRemoteGpVisible;
        public bool IsRemoteGpVisible
        {
            get => _isRemoteGpVisible;
            set
            {
                _isRemoteGpVisible = value;
                RaisePropertyChanged(() => IsRemoteGpVisible);
            }
        }

        public CustomerClaimDto[] ClaimsList
        {
            get => _claimsList;
            set
            {
                _claimsList = value;
                RaisePropertyChanged(() => ClaimsList);
            }
        }

        /// <summary>
        /// The getter returns null, so the bound list never keeps a selected row and tapping the
        /// same claim again sets it again. Each non-null value is forwarded to the tap command.
        /// </summary>
        public CustomerClaimDto SelectedClaim
        {
            get => null;
            set
            {
                if (value != null)
                {
                    ClaimsItemTappedCommand?.Execute(value);
                }
            }
        }

        public ClaimsPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public override async void ViewAppearing()
        {
            // With no customer id nothing is loaded, and the flags and the list keep their current
            // values.
            if (CustomerId != null)
            {
                await _BusyManager.SetBusy();

                // The two visibility flags need the contract id. Without it the flags keep their
                // previous values, while the claims list still loads.
                if (ContractId != null)
                {
                    //Get if remote gp is visible
                    var remoteGPAvailable = await LoadZalnetraClaimAvailability(ContractId.Value);

                    if (remoteGPAvailable != null)
                    {
                        IsRemoteGpVisible = remoteGPAvailable.IsRemoteGpVisible;
                    }

                    //Get if make a claim is visible
                    var availability = await GetMakeANewClaimAvailability(ContractId.Value);

                    if (availability != null)
                    {
                        IsMakeANewClaimVisible = availability.IsMakeANewClaimVisible;
                    }
                }

                var requestData = new CustomerDetailsRequest
                {
                    CustomerId = CustomerId.Value,
                    PolicyId = PolicyId
                };

                // The load runs through Task.Run and makes no busy calls of its own, because this
                // method set busy above and clears it after the list is assigned.
                var dtos = await Task.Run(() => LoadCustomerClaims(requestData));

                if (dtos != null)
                {
                    ClaimsList = dtos.ToArray();
                }
                else
                {
                    // A failed load sets the binding to null instead of the empty array used at
                    // start.
                    ClaimsList = null;
                }

                await _BusyManager.SetUnBusy();
            }
        }

        private ICommand _addClaimCommand;
        public ICommand AddClaimCommand
        {
            get
            {
                if (_addClaimCommand == null)
                {
                    _addClaimCommand = new Command(async () => { await AddClaim(); });
                }
                return _addClaimCommand;
            }
        }

        private async Task AddClaim()
        {
            await _MvxNavigationService.Navigate<ClaimTypeMenuPageModel>();
        }

        private ICommand _remoteGPCommand;
        public ICommand RemoteGPCommand
        {
            get
            {
                // Built on the first read and reused afterwards.
                _remoteGPCommand ??= new Command(async () => { await ExecuteRemoteGPCommand(); });

                return _remoteGPCommand;
            }
        }

        private async Task ExecuteRemoteGPCommand()
        {
            // If there is no contract id, or the detail load fails, the command does nothing
            // visible beyond the failure handling.
            if (ContractId != null)
            {
                var response = await LoadRemoteGpDetail(ContractId.Value);

                if (response != null)
                {
                    var remoteGpParameter = new RemoteGPParameter<RemoteGpDetailDto>
                    {
                        Data = response
                    };

                    await _MvxNavigationService.Navigate<RemoteGPMenuPageModel, RemoteGPParameter<RemoteGpDetailDto>>(remoteGpParameter);
                }
            }
        }

        private ICommand _claimsItemTappedCommand;
        public ICommand ClaimsItemTappedCommand
        {
            get
            {
                _claimsItemTappedCommand ??= new Command<CustomerClaimDto>(async x => { await HandleClaimItemTappedCommand(x); });

                return _claimsItemTappedCommand;
            }
        }

        private async Task HandleClaimItemTappedCommand(CustomerClaimDto item)
        {
            // Passes only the id, and the details page loads the rest itself.
            await _MvxNavigationService.Navigate<ClaimDetailsPageModel, int>(item.ClaimId);
        }

        /// <summary>
        /// Entity may be null on success. In that case the ?. returns null and ViewAppearing sets
        /// the list to null, just as on failure.
        /// </summary>
        private async Task<CustomerClaimDto[]> LoadCustomerClaims(CustomerDetailsRequest requestData)
        {
            var response = await _policyClient.LoadCustomerClaims(requestData);

            if (response.DidSucceed)
            {
                return response.Entity?.ToArray();
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadCustomerClaims:{Message}",
                response.ResponseMessage);

            return null;
        }

        /// <summary>
        /// Busy surrounds only the service call. On success the entity is returned; otherwise the
        /// failure is handled, logged and null is returned.
        /// </summary>
        private async Task<RemoteGpDetailDto> LoadRemoteGpDetail(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadRemoteGpDetail(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadRemoteGpDetail:{Message}",
                response.ResponseMessage);

            return null;
        }

        private async Task<ZalnetraClaimAvailableDto> LoadZalnetraClaimAvailability(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadZalnetraClaimAvailability(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadZalnetraClaimAvailability:{Message}",
                response.ResponseMessage);

            return null;
        }

        private async Task<MakeANewClaimAvailabilityDto> GetMakeANewClaimAvailability(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.GetMakeANewClaimAvailability(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling GetMakeANewClaimAvailability:{Message}",
                response.ResponseMessage);

            return null;
        }
    }
}
