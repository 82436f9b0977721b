/*
 * Runs an entrance animation on the page's MainContainer each time the page is shown. The
 * constructor makes the container transparent, OnAppearing waits half a second and then calls the
 * shared AnimationHelper, and OnDisappearing sets opacity back to zero so the next visit animates
 * again.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPConfirmEmailPage : BaseContentPage<RemoteGPConfirmEmailPageModel>
    {
        public RemoteGPConfirmEmailPage()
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

            MainContainer.Opacity = 0;
        }
    }
}
