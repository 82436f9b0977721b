/*
 * Code-behind for a page shown as one tab of the tabbed root, not wrapped in its own navigation
 * page; the constructor only builds the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;
using Plugin.Connectivity;

namespace Zalnetra.Mobile.Pages
{
    [MvxTabbedPagePresentation(WrapInNavigationPage = false, TabbedPosition = TabbedPosition.Tab)]
    public partial class ContactUsPage : BaseContentPage<ContactUsPageModel>
    {
        public ContactUsPage()
        {
            InitializeComponent();

        }
    }
}
