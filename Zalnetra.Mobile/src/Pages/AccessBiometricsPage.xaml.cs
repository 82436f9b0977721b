/*
 * Code-behind for a page bound to AccessBiometricsPageModel; NoHistory in its MvvmCross
 * presentation attribute keeps it off the back stack.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class AccessBiometricsPage : BaseContentPage<AccessBiometricsPageModel>
    {
        public AccessBiometricsPage()
        {
            InitializeComponent();
        }
    }
}
