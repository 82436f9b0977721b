/*
 * Code-behind for a page bound to CallUsPageModel; the constructor only builds the XAML layout.
 */
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class CallUsPage : BaseContentPage<CallUsPageModel>
    {
        public CallUsPage()
        {
            InitializeComponent();
        }
    }
}
