/*
 * Code-behind for the private dental page. The same fade-in is applied to MainContext. It is
 * hidden at opacity 0 on construction and on disappearing, then animated in 500 ms after each
 * appearance by AnimationHelper.AppearingAnimation.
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
    public partial class CashBenefitDentalPrivatePage : BaseContentPage<CashBenefitDentalPrivatePageModel>
    {
        public CashBenefitDentalPrivatePage()
        {
            InitializeComponent();

            //hide
            MainContext.Opacity = 0;
            
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(500);

            await AnimationHelper.AppearingAnimation(MainContext);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            //hide
            MainContext.Opacity = 0;
        }
    }
}
