/*
 * Builds the log viewer screen from its XAML markup and hides the navigation bar, pairing the page
 * with LogViewerPageModel through its base class.
 */
using Zalnetra.Mobile.PageModels.Developer;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Pages.Developer
{
    public partial class LogViewerPage : BaseContentPage<LogViewerPageModel>
    {
        public LogViewerPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
