/*
 * Code-behind connecting the XAML layout to its page model through the generic base page, nothing
 * more.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users
{
    public partial class ChangePINPage : BaseContentPage<ChangePINPageModel>
    {
        public ChangePINPage()
        {
            InitializeComponent();
        }
    }
}
