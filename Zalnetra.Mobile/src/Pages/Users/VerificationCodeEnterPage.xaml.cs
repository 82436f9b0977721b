/*
 * Builds the verification code entry screen from its XAML markup and pairs it with
 * VerificationCodeEnterPageModel, and its attribute makes MvvmCross animate it in and keep it out
 * of navigation history.
 */
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;

namespace Zalnetra.Mobile.Pages.Users
{
    [MvxContentPagePresentation(NoHistory = true, Animated = true)]
    public partial class VerificationCodeEnterPage : BaseContentPage<VerificationCodeEnterPageModel>
    {
        public VerificationCodeEnterPage()
        {
            InitializeComponent();
        }
    }
}
