/*
 * Shows the contact number to call when medical claims cannot be made in the app. Initialize asks
 * the base class for claim availability, takes its PMI product phone and exposes it as a one-item
 * list; the call command then dials the number of the tapped entry.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class MedicalClaimNotEnabledPageModel : BasePageModelProcess
    {
        private ProductPhoneDto[] _contactSource;
        private ICommand _callCommand;

        public ProductPhoneDto[] ContactSource
        {
            get => _contactSource;
            set
            {
                _contactSource = value;
                this.RaisePropertyChanged(nameof(ContactSource));
            }
        }

        public MedicalClaimNotEnabledPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            this.CancelButtonVisible = false;
        }

        public override async Task Initialize()
        {
            var availability = await ZalnetraClaimNotEnabledContactDetails();

            if (availability != null)
            {
                // Wrapped in a single-element array so the view can bind it like any other contact
                // list; when there is no availability data, ContactSource stays null.
                ContactSource = new []{availability};
            }
        }

        public ICommand CallCommand
        {
            get
            {
                if (_callCommand == null)
                {
                    _callCommand = new Command<ProductPhoneDto>(x => Call(x));
                }
                return _callCommand;
            }
        }

        /// <summary>
        /// Dials the Phone of the item the view passes as the command parameter.
        /// </summary>
        private  async void Call(ProductPhoneDto productPhone)
        {
            await DeviceHelper.Call(productPhone.Phone);
        }
        
        private async Task<ProductPhoneDto> ZalnetraClaimNotEnabledContactDetails()
        {
            var result = await LoadZalnetraClaimAvailability();
            if (result != null)
            {
                return result.PmiProductPhone;
            }

            return null;
        }
    }
}
