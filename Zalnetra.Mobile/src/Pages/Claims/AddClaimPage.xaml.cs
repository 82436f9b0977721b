/*
 * Builds the add-claim screen from its XAML markup and hides the navigation bar, pairing the page
 * with AddClaimPageModel through its generic base class.
 */
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Pages.Claims
{
    public partial class AddClaimPage : BaseContentPage<AddClaimPageModel>
    {
        public AddClaimPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
