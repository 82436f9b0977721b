/*
 * Lists what a member needs to know before starting a medical claim. Initialize calls StartClaim
 * for the current contract, turns each returned wording into display text by filling in its
 * bracketed tags, and binds the result. Next moves on to the condition page.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class MedicalClaimRequirementsPageModel : BasePageModelProcess
    {
        private string[] _claimRequirements;
        private ICommand _nextCommand;

        public string TitleDescription => "Before making a claim, here are things you will need to know:";

        public string[] ClaimRequirements
        {
            get => _claimRequirements;
            set
            {
                _claimRequirements = value;
                this.RaisePropertyChanged(nameof(ClaimRequirements));
            }
        }

        public MedicalClaimRequirementsPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            this.IsBackArrowVisible = false;
        }

        public override async Task Initialize()
        {
            // With no ContractId nothing is requested, and ClaimRequirements stays null.
            if (ContractId != null)
            {
                var result = await GetClaimRequirements(ContractId.Value);
                // A failed call yields null, which PrepareText turns into an empty array, so the
                // bound list is empty rather than null.
                ClaimRequirements = PrepareText(result);
                // Initialize completes only half a second after the list has been bound.
                await Task.Delay(500);
            }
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
            await _MvxNavigationService.Navigate<MedicalClaimConditionPageModel>();
        }

        private async Task<List<StartWordingDto>> GetClaimRequirements(int contractId)
        {
            await _BusyManager.SetBusy();

            var response = await _policyClient.StartClaim(contractId);

            // The busy indicator is cleared before the outcome is checked, so it goes off on both
            // success and failure; failures go through the shared handling and logging and then
            // return null.
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling GetClaimRequirements:{Message}", response.ResponseMessage);
            }

            return null;
        }

        private static string[] PrepareText(List<StartWordingDto> startWordings)
        {
            var claimRequirements = new List<string>();

            if (startWordings != null)
            {
                foreach (StartWordingDto startWording in startWordings)
                {
                    string claim = startWording.Text;

                    if (startWording.Tags != null)
                    {
                        foreach (var tag in startWording.Tags)
                        {
                            // Each tag replaces every '[Tag]' occurrence in the text. For example,
                            // the text 'Claim within [days] days' with tag 'days' and text '30'
                            // gives 'Claim within 30 days'. Placeholders with no matching tag stay
                            // as written.
                            claim = claim.Replace("[" + tag.Tag + "]", tag.Text);
                        }
                    }

                    claimRequirements.Add(claim);
                }
            }
            return claimRequirements.ToArray();
        }
    }
}
