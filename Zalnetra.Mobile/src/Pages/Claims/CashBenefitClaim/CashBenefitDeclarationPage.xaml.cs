/*
 * Code-behind that fades the declaration page in. MainContainer starts at opacity 0. On appearing
 * the page waits 500 ms and then runs AnimationHelper.AppearingAnimation. On disappearing it
 * resets opacity to 0, so the fade runs again on the next appearance.
 */
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class CashBenefitDeclarationPage : BaseContentPage<CashBenefitDeclarationPageModel>
    {
        public CashBenefitDeclarationPage()
        {
            InitializeComponent();

            //hide
            MainContainer.Opacity = 0;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The pause runs after base.OnAppearing, so the base page logic is not delayed.
            await Task.Delay(500);

            await AnimationHelper.AppearingAnimation(MainContainer);
        }
        protected override void OnDisappearing()
        {
            // Hiding again here means a return to the page starts from opacity 0 instead of
            // showing the content before the animation.
            base.OnDisappearing();

            //hide
            MainContainer.Opacity = 0;
        }
    }
}
