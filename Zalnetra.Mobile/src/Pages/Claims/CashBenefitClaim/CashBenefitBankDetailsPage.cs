/*
 * Keeps the bank details page's main container invisible until half a second after each
 * appearance, then hands it to the shared appearing animation.
 */
using System;
using System.Threading.Tasks;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    public partial class CashBenefitBankDetailsPage : BaseContentPage<CashBenefitBankDetailsPageModel>
    {
        public CashBenefitBankDetailsPage()
        {
            InitializeComponent();
            MainContainer.Opacity = 0;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // During this half-second wait, the container stays at the zero opacity set in the
            // constructor or at the last disappearance.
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
