/*
 * Builds the forgotten username or password screen from its XAML markup, pairing it with
 * ForgotUsernameOrPasswordPageModel through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Users.Forgotten;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.Forgotten
{
    public partial class ForgotUsernameOrPasswordPage : BaseContentPage<ForgotUsernameOrPasswordPageModel>
    {
        public ForgotUsernameOrPasswordPage()
        {
            InitializeComponent();
        }
    }
}
