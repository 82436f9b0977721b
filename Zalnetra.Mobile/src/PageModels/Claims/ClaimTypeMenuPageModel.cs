/*
 * Backs the claim-type menu. When the view appears it fetches claim availability for the current
 * contract, shows or hides the medical and cash-plan options from the returned flags, and keeps
 * the result so a medical tap can pick its destination. The two commands are created lazily and
 * turn taps into navigation, and only the medical one depends on the loaded result. If the load
 * fails, both options keep their default hidden state.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Claims.Medical;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class ClaimTypeMenuPageModel : BasePageModel
    {
        /// <summary>
        /// Shared state: ViewAppeared writes it and sets visibility from it, and MedicalClaimClick
        /// reads it to choose the next page.
        /// </summary>
        private ZalnetraClaimAvailableDto _zalnetraClaimAvailable;

        private bool _isMedicalClaimVisible;
        public bool IsMedicalClaimVisible
        {
            get => _isMedicalClaimVisible;
            set
            {
                _isMedicalClaimVisible = value;
                RaisePropertyChanged();
            }
        }

        private bool _isCashPlanVisible;
        public bool IsCashPlanVisible
        {
            get => _isCashPlanVisible;
            set
            {
                _isCashPlanVisible = value;
                RaisePropertyChanged();
            }
        }

        public ClaimTypeMenuPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
        }


        private ICommand _medicalClaimCommand;

        /// <summary>
        /// The ?? keeps one Command instance for the life of the page model, so every read of the
        /// property returns the same object.
        /// </summary>
        public ICommand MedicalClaimCommand =>
            _medicalClaimCommand = _medicalClaimCommand ?? new Command(async () => await MedicalClaimClick());
        private async Task MedicalClaimClick()
        {
            // _zalnetraClaimAvailable is only set in ViewAppeared, so it is null before the load
            // finishes or after a failed load; the tap is then ignored.
            if (_zalnetraClaimAvailable == null)
                return;
            // Visibility and availability are separate flags: IsPmiVisible only shows the option,
            // while IsPmiAvailable decides whether a tap opens the claim form or the not-enabled
            // page.
            if (_zalnetraClaimAvailable.IsPmiAvailable)
            {
                await _MvxNavigationService.Navigate<MedicalClaimPageModel>();
                return;
            }
            await _MvxNavigationService.Navigate<MedicalClaimNotEnabledPageModel>(); 
        }


        private ICommand _cashBenefitClaimCommand;

        public ICommand CashBenefitClaimCommand =>
            _cashBenefitClaimCommand = _cashBenefitClaimCommand ?? new Command(async () => await CashBenefitClaimClick());
        private async Task CashBenefitClaimClick()
        {
                // Unlike the medical tap, this navigates without consulting the loaded
                // availability result.
                await _MvxNavigationService.Navigate<CashBenefitClaimantInfoPageModel>();
        }


        public override async void ViewAppeared()
        {
            var contractId = (int) ContractId;
            _zalnetraClaimAvailable = await LoadZalnetraClaimAvailability(contractId);
            // On a failed load both visibility properties keep their false defaults, so neither
            // option is shown.
            if (_zalnetraClaimAvailable == null)
                return;

            IsMedicalClaimVisible = _zalnetraClaimAvailable.IsPmiVisible;
            IsCashPlanVisible = _zalnetraClaimAvailable.IsCashPlanVisible;
            base.ViewAppeared();
        }

        private async Task<ZalnetraClaimAvailableDto> LoadZalnetraClaimAvailability(int contractId)
        {
            // The busy state covers only the client call and is cleared before the outcome is
            // checked, so the failure handling below runs with busy already off.
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadZalnetraClaimAvailability(contractId);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            // A failed response goes through the shared failure handling and is logged with its
            // message, and the method then returns null, which ViewAppeared treats as nothing
            // loaded.
            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadZalnetraClaimAvailability:{Message}", response.ResponseMessage);
            return null;
        }
    }
}
