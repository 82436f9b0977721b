/*
 * Code-behind for a page typed to RecentInvoicesPageModel through BaseContentPage; construction
 * only loads the XAML layout.
 */
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims
{
    public partial class RecentInvoicesPage : BaseContentPage<RecentInvoicesPageModel>
    {
        public RecentInvoicesPage()
        {
            InitializeComponent();
        }

    }
}
