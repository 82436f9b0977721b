/*
 * Code-behind for a page bound to AboutPageModel through the generic base page, which builds its
 * XAML layout.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class AboutPage : BaseContentPage<AboutPageModel>
    {
        public AboutPage()
        {
            InitializeComponent();

            // Hides the navigation bar whenever this page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
