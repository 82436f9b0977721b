/*
 * Code-behind for a page presented as one tab of the tabbed root, without its own navigation page;
 * the constructor only builds the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;

namespace Zalnetra.Mobile.Pages
{
    [MvxTabbedPagePresentation(WrapInNavigationPage = false, TabbedPosition = TabbedPosition.Tab)]
    public partial class HomePage : BaseContentPage<HomePageModel>
    {
        public HomePage()
        {
            InitializeComponent();

        }
    }
}
