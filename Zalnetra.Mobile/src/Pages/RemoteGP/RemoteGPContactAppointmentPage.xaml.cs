/*
 * Gives the contact-appointment view a delayed entrance: MainContainer is transparent after
 * construction, OnAppearing waits 500 ms and then runs AnimationHelper.AppearingAnimation on it,
 * and OnDisappearing makes it transparent again so each later appearance starts from the same
 * hidden state.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPContactAppointmentPage : BaseContentPage<RemoteGPContactAppointmentPageModel>
    {
        public RemoteGPContactAppointmentPage()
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
