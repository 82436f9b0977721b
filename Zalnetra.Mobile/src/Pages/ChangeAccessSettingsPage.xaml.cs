/*
 * Code-behind for a page bound to ChangeAccessSettingsPageModel through the generic base page; its
 * constructor only builds the XAML layout.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class ChangeAccessSettingsPage : BaseContentPage<ChangeAccessSettingsPageModel>
    {
        public ChangeAccessSettingsPage()
        {
            InitializeComponent();
        }
    }
}
