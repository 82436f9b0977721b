/*
 * Page model that only sets the page title for adding a claim and has no other behavior.
 */
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class AddClaimPageModel : BasePageModel
    {
        public AddClaimPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
            PageTitle = "Add Claim";
        }
    }
}
