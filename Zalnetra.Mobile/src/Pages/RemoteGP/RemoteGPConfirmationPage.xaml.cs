/*
 * Animates the confirmation view's MainContainer on each appearance. The container starts at zero
 * opacity, OnAppearing pauses for 500 ms before handing it to AnimationHelper.AppearingAnimation,
 * and OnDisappearing zeroes the opacity again so that returning to the page repeats the animation.
 */
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPConfirmationPage : BaseContentPage<RemoteGPConfirmationPageModel>
    {
        public RemoteGPConfirmationPage()
        {
            InitializeComponent();

            MainContainer.Opacity = 0;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Nothing cancels this wait, so if the page disappears within the 500 ms the animation
            // still runs afterwards.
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
