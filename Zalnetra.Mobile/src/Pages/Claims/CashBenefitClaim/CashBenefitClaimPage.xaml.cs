/*
 * Code-behind for the claim page that keeps its main container hidden until the page appears. The
 * container is hidden at construction and again on disappearing. On each appearing, the page waits
 * half a second and then runs the shared appearing animation on it.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Zalnetra.Mobile.Pages.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class CashBenefitClaimPage : BaseContentPage<CashBenefitClaimPageModel>
    {
        public CashBenefitClaimPage()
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

            // Reset to zero so the next appearance fades in from hidden.
            MainContainer.Opacity = 0;
        }
    }
}
