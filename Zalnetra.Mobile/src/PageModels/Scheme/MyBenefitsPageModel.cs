/*
 * Shows the benefit advice texts for the current contract and links to the scheme documents page.
 * Each time the view appears and a contract id is set, it loads the benefits through the policy
 * client with the busy indicator on. The bound list is replaced only when the load returns a list,
 * so a failed call leaves the earlier content in place. Failures are passed to
 * ValidateFailedServiceRequest and logged before null is returned.
 */
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModels.Scheme
{
    [MvxContentPagePresentation(NoHistory = true)]
    public class MyBenefitsPageModel : BasePageModelNavBarPlan
    {
        /// <summary>
        /// Backing list for the view; stays null until a load succeeds.
        /// </summary>
        private List<BenefitAdviceTextDto> _benefitSource;
        private MvxAsyncCommand _productLiteratureCommand;

        public List<BenefitAdviceTextDto> BenefitSource
        {
            get { return _benefitSource; }
            set
            {
                _benefitSource = value;
                RaisePropertyChanged("BenefitSource");
            }
        }

        public MvxAsyncCommand ProductLiteratureCommand
        {
            get
            {
                // Created on first read and then reused, so every binding gets the same command
                // instance.
                if (_productLiteratureCommand == null)
                {
                    _productLiteratureCommand = new MvxAsyncCommand(
                        async () =>
                        {
                            await ProductLiterature();
                        });
                }

                return _productLiteratureCommand;
            }
        }

        private async Task ProductLiterature()
        {
            await _MvxNavigationService.Navigate<SchemeDocumentsPageModel>();
        }

        /// <summary>
        /// Declared async void because it overrides a void lifecycle method, so the framework does
        /// not wait for the load to finish.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            if (ContractId.HasValue)
            {
                var schemeBenefitsDto = await LoadCustomerBenefits(ContractId.Value);
                // Null means the call failed; keeping the previous list avoids blanking the page
                // after an error.
                if (schemeBenefitsDto != null)
                {
                    BenefitSource = schemeBenefitsDto;
                }
            }
        }

        public MyBenefitsPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }

        private async Task<List<BenefitAdviceTextDto>> LoadCustomerBenefits(int contractId)
        {
            // The busy indicator is cleared before the success check, so it comes off whether the
            // call succeeds or fails.
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerBenefits(contractId);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerBenefits:{Message}", response.ResponseMessage);
            return null;
        }

    }
}
