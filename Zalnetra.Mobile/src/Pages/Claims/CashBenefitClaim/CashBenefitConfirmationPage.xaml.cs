/*
 * Code-behind for the confirmation page, with the same hide-then-animate pattern as the claim
 * page. The container starts invisible and fades in through AnimationHelper half a second after
 * each appearing. It is hidden again on disappearing.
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
    [MvxContentPagePresentation(NoHistory = true)]
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class CashBenefitConfirmationPage : BaseContentPage<CashBenefitConfirmationPageModel>
    {
        public CashBenefitConfirmationPage()
        {
            InitializeComponent();

            MainContainer.Opacity = 0;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The half-second pause runs before the fade-in starts.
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
