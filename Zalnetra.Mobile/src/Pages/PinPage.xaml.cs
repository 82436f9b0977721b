/*
 * Loads the XAML for the page bound to PinPageModel; NoHistory keeps MvvmCross from leaving this
 * page on the back stack.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class PinPage : BasePageResize<PinPageModel>
    {
        public PinPage()
        {
            InitializeComponent();
        }
    }
}
