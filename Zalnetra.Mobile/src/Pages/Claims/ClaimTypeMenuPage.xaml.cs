/*
 * Builds the claim type menu screen from its XAML markup, pairing it with ClaimTypeMenuPageModel
 * through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Claims
{
    public partial class ClaimTypeMenuPage : BaseContentPage<ClaimTypeMenuPageModel>
    {
        public ClaimTypeMenuPage()
        {
            InitializeComponent();
        }
    }
}
