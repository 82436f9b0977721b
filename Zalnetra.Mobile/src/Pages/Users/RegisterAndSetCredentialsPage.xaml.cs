/*
 * Builds the registration and credential-setting screen from its XAML markup, pairing it with
 * RegisterAndSetCredentialsPageModel through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;

namespace Zalnetra.Mobile.Pages.Users
{
    public partial class RegisterAndSetCredentialsPage : BaseContentPage<RegisterAndSetCredentialsPageModel>
    {
        public RegisterAndSetCredentialsPage()
        {
            InitializeComponent();
        }
    }
}
