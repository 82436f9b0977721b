/*
 * Code-behind pairing the XAML layout with its page model through the generic base page; the
 * constructor only builds the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users
{
    public partial class ChangePasswordTwoFactorPage : BaseContentPage<ChangePasswordTwoFactorPageModel>
    {
        public ChangePasswordTwoFactorPage()
        {
            InitializeComponent();
        }
    }
}
