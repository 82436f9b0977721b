/*
 * Keeps the page's main container invisible until half a second after each appearance, then runs
 * the shared appearing animation on it. MvvmCross presents the page without adding it to the
 * navigation history.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class CashBenefitAvailableBenefitsPage : BaseContentPage<CashBenefitAvailableBenefitsPageModel>
    {
        public CashBenefitAvailableBenefitsPage()
        {
            InitializeComponent();
            MainContainer.Opacity = 0;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(500);
            await AnimationHelper.AppearingAnimation(MainContainer);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Hiding the container again means the next appearance starts invisible before the
            // animation runs.
            MainContainer.Opacity = 0;
        }
    }
}
