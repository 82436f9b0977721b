/*
 * Code-behind for the provider-details outcome page. MainContainer is hidden at opacity 0 on
 * construction and on each disappearance. About half a second after each appearance it is animated
 * in with AnimationHelper.AppearingAnimation.
 */
using Zalnetra.Mobile.Controls;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Zalnetra.Mobile.Pages.Base;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvvmCross.Forms.Presenters.Attributes.MvxContentPagePresentation(NoHistory = true)]
    public partial class CashBenefitOutcomeProviderDetailsPage : BaseContentPage<CashBenefitOutcomeProviderDetailsPageModel>
    {
        public CashBenefitOutcomeProviderDetailsPage()
        {
            InitializeComponent();

            MainContainer.Opacity = 0;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(500);

            await AnimationHelper.AppearingAnimation(MainContainer);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Resetting opacity lets the fade-in play again the next time the page appears.
            MainContainer.Opacity = 0;
        }
    }
}
