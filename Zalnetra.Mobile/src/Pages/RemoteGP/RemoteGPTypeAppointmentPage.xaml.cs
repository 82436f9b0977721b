/*
 * Shows the appointment-type view with a delayed entrance. The constructor zeroes MainContainer's
 * opacity, OnAppearing waits 500 ms and then runs AnimationHelper.AppearingAnimation, and
 * OnDisappearing zeroes the opacity again so each appearance starts hidden.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPTypeAppointmentPage : BaseContentPage<RemoteGPTypeAppointmentPageModel>
    {
        public RemoteGPTypeAppointmentPage()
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
