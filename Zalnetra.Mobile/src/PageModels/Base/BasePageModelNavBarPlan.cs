/*
 * Provides a base for pages whose nav bar shows the current customer and plan and offers a switch
 * between plans and dependants. Both display values are read live from
 * App.Current.CustomerGlobalSettings. The command loads products and then dependants to decide
 * which picker, if any, to open. The generic form adds an empty Prepare for MvvmCross parameters.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.PageModelParameters;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zalnetra.Mobile.PageModels.Base
{
    public class BasePageModelNavBarPlan<T> : BasePageModelNavBarPlan, IMvxViewModel<T>
    {
        public BasePageModelNavBarPlan(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }
        public virtual void Prepare(T parameter) {  }
    }

    public class BasePageModelNavBarPlan : BasePageModel
    {
        public BasePageModelNavBarPlan(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {

        }

        /// <summary>
        /// Has no backing field or change notification; ViewAppeared raises it so that a changed
        /// shared setting shows when the page reappears.
        /// </summary>
        public string CurrentCustomerFullname
        {
            get => App.Current.CustomerGlobalSettings.CurrentCustomerFullname;

        }
        public string CurrentPlanName
        {
            get => App.Current.CustomerGlobalSettings.ProductName;
        }

        private ICommand _changePlanOrDependCommand;
        public ICommand ChangePlanOrDependCommand { get {

                if (_changePlanOrDependCommand != null)
                {
                    return _changePlanOrDependCommand;
                }

                ICommand command = new MvxAsyncCommand(async () =>
                {
                    await HandleChangePlanAndDependCommand();
                });
                return command;
            } }

        /// <summary>
        /// A null result from either load, or no plans, ends the flow with no navigation. With more than one
        /// plan, the plan picker opens. With exactly one, its branding is applied and the dependant
        /// picker opens only if there is more than one dependant.
        /// </summary>
        private async Task HandleChangePlanAndDependCommand()
        {
            var products = await  LoadProducts();

            if(products is null || products.Count == 0)
            { 
                return;
            }

            if (products.Count > 1 )
            {
                // The whole product list goes to the plan picker as a tuple with true, and no
                // dependant lookup happens on this path.
                await _MvxNavigationService.Navigate<SelectPlanPageModel, (bool, System.Collections.Generic.List<LoginPolicyDto>)>((true, products));
                return;
            }


            var selectedProduct = products.First();
            // The null-conditional skips branding when no branding service is set, but the
            // dependant lookup still runs.
            _brandingService?.SetBranding(selectedProduct.CustomBranding, selectedProduct.IsProtocol);

            var dependents = await LoadDependants(PolicyId);
            if (dependents is null)
            {
                return;
            }

            if (dependents.Count > 1)
            {  
                // NavigateFromHome is always true on this path.
                await _MvxNavigationService.Navigate<SelectMemberPageModel, SelectMemberParameter>(new SelectMemberParameter { Members = dependents, NavigateFromHome = true });
            }
        }

        /// <summary>
        /// The base runs first, then both nav bar values are raised again, so values changed in the
        /// shared settings while the page was away show again.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            RaisePropertyChanged(() => CurrentCustomerFullname);
            RaisePropertyChanged(() => CurrentPlanName);
        }
    }
}
