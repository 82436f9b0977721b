/*
 * Code-behind for the page bound to FairProcessingNoticePageModel; it only loads its XAML through
 * the shared content-page base.
 */
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class FairProcessingNoticePage : BaseContentPage<FairProcessingNoticePageModel>
    {
        public FairProcessingNoticePage()
        {
            InitializeComponent();
        }
    }
}
