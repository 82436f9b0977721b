/*
 * Builds the claim details screen from its XAML markup, pairing it with ClaimDetailsPageModel
 * through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Claims
{
    public partial class ClaimDetailsPage : BaseContentPage<ClaimDetailsPageModel>
    {
        public ClaimDetailsPage()
        {
            InitializeComponent();
        }
    }
}
