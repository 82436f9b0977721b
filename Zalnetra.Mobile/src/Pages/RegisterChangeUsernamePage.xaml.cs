/*
 * Code-behind built on the resizing base page and typed to its page model; the constructor only
 * builds the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages
{
    public partial class RegisterChangeUsernamePage : BasePageResize<RegisterChangeUsernamePageModel>
    {
        public RegisterChangeUsernamePage()
        {
            InitializeComponent();
        }
    }
    
}
