/*
 * Code-behind for the page bound to BankDetailsPageModel: the constructor loads the compiled XAML
 * and then hides the navigation bar.
 */
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankDetailsPage : BaseContentPage<BankDetailsPageModel>
    {
        public BankDetailsPage()
        {
            InitializeComponent();

            // Set on this page only, so it takes effect while this page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
