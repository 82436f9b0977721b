/*
 * Code-behind for the error page, bound to its page model; the constructor builds the XAML layout
 * and then hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages
{
    public partial class ErrorPage : BaseContentPage<ErrorPageModel>
    {
        public ErrorPage()
        {
            InitializeComponent();

            //to hide the NavigationBar
            NavigationPage.SetHasNavigationBar(this, false);

        }
    }
}
