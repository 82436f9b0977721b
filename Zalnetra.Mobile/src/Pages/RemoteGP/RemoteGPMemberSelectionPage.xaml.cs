/*
 * Handles the member-selection view's entrance: the constructor sets MainContainer's opacity to
 * zero, OnAppearing delays half a second and then runs AnimationHelper.AppearingAnimation, and
 * OnDisappearing restores zero opacity so the animation plays on every return.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPMemberSelectionPage : BaseContentPage<RemoteGPMemberSelectionPageModel>
    {
        public RemoteGPMemberSelectionPage()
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
