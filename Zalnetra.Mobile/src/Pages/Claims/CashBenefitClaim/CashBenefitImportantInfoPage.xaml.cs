/*
 * Code-behind for the important-information page. MainContainer stays hidden at opacity 0 until
 * 500 ms after the page appears, then AnimationHelper.AppearingAnimation fades it in. It is hidden
 * again whenever the page disappears.
 */
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Zalnetra.Mobile.Pages.Base;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.CashBenefitClaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashBenefitImportantInfoPage : BaseContentPage<CashBenefitImportantInfoPageModel>
    {
        public CashBenefitImportantInfoPage()
        {
            InitializeComponent();

            //hide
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

            //hide
            MainContainer.Opacity = 0;
        }
    }
}
