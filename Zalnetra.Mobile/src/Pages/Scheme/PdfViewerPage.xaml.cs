/*
 * Hides the navigation bar and, through MessagingCenter with the page as sender, broadcasts
 * "AllowUnspecified" whenever the page appears and "PreventLandscape" whenever it disappears.
 */
using Zalnetra.Mobile.PageModels.Scheme;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Scheme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : BaseContentPage<PdfViewerPageModel>
    {
        public PdfViewerPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The sender type is PdfViewerPage, so only subscribers registered for that sender
            // type receive it.
            MessagingCenter.Send(this, "AllowUnspecified");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Send(this, "PreventLandscape");
        }
    }
}
