/*
 * Hides the claimant info page's main container when the page is built and each time it
 * disappears, so every appearance can reveal it through the shared animation.
 */
using System;
using System.Threading.Tasks;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    public partial class CashBenefitClaimantInfoPage : BaseContentPage<CashBenefitClaimantInfoPageModel>
    {
        public CashBenefitClaimantInfoPage()
        {
            InitializeComponent();
            MainContainer.Opacity = 0;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The container stays invisible for this half second before the animation begins.
            await Task.Delay(500);
            await AnimationHelper.AppearingAnimation(MainContainer);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MainContainer.Opacity = 0;
        }
    }
}
