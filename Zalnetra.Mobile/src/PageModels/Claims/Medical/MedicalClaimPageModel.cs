/*
 * Opening page of the medical claim flow: it shows fixed introductory text, moves to the claim
 * requirements page when Next is tapped, and dials whatever phone number the view passes to the
 * phone command.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class MedicalClaimPageModel : BasePageModelProcess
    {
        private string _phoneNumber;
        private ICommand _nextCommand;
        private ICommand _phoneNumberCommand;

        public string SetUpDescription => "Setting up a new claim will usually take about 2 minutes.";

        public string ExistingClaimDescription => "If you need to update an existing claim please contact us. ";

        public MedicalClaimPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            this.IsBackArrowVisible = false;
        }

        public ICommand NextCommand
        {
            get
            {
                if (_nextCommand == null)
                {
                    _nextCommand = new Command(async () => await NextClick());
                }
                return _nextCommand;
            }
        }

        private async Task NextClick()
        {
            // No parameter is passed; the requirements page reads ContractId from its own base
            // page model.
            await _MvxNavigationService.Navigate<MedicalClaimRequirementsPageModel>();
        }

        public ICommand PhoneNumberCommand
        {
            get
            {
                if (_phoneNumberCommand == null)
                {
                    // The number arrives as the command parameter from the view, so the dialled
                    // number is whatever the bound element supplies.
                    _phoneNumberCommand = new Command<string>(x => PhoneNumberClick(x));
                }
                return _phoneNumberCommand;
            }
        }

        private async void PhoneNumberClick(string phoneNumber)
        {
            await DeviceHelper.Call(phoneNumber);
        }

        private async Task<string> GetPhoneUpdateClaim()
        {
            return "01632 960000";
        }

    }
}
