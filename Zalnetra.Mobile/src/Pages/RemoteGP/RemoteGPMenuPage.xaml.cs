/*
 * Animates the menu view into place on each appearance: MainContainer starts transparent,
 * OnAppearing waits 500 ms before calling AnimationHelper.AppearingAnimation on it, and
 * OnDisappearing sets it transparent again ready for the next visit.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPMenuPage : BaseContentPage<RemoteGPMenuPageModel>
    {
        public RemoteGPMenuPage()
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
