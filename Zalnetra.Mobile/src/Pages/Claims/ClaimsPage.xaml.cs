/*
 * Code-behind for the claims view bound to ClaimsPageModel; MvvmCross presents it as a tab of a
 * tabbed page and does not wrap it in a navigation page of its own.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class ClaimsPage : BaseContentPage<ClaimsPageModel>
    {
        public ClaimsPage()
        {
            InitializeComponent();
        }
    }
}
