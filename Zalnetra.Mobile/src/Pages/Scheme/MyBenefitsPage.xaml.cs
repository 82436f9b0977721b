/*
 * Builds the benefits screen from its XAML markup and pairs it with MyBenefitsPageModel, and its
 * attribute makes MvvmCross show it as a tab rather than inside a navigation page.
 */
using Zalnetra.Mobile.PageModels.Scheme;
using Zalnetra.Mobile.Pages.Base;
using MvvmCross.Forms.Presenters.Attributes;

namespace Zalnetra.Mobile.Pages.Scheme
{
    [MvxTabbedPagePresentation(MvvmCross.Forms.Presenters.Attributes.TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class MyBenefitsPage : BaseContentPage<MyBenefitsPageModel>
    {
        public MyBenefitsPage()
        {
            InitializeComponent();
        }
    }
}
