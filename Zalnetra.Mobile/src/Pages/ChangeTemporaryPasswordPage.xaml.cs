/*
 * Code-behind for a compiled XAML page whose page model, ChangeTemporaryPasswordPageModel, comes
 * through BaseContentPage; the constructor loads the markup and hides the navigation bar.
 */
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeTemporaryPasswordPage : BaseContentPage<ChangeTemporaryPasswordPageModel>
    {
        public ChangeTemporaryPasswordPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
