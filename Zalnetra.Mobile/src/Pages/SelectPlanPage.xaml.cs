/*
 * Code-behind joining the XAML layout to its page model via the generic base page, with no extra
 * logic.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages
{
    public partial class SelectPlanPage : BaseContentPage<SelectPlanPageModel>
    {
        public SelectPlanPage()
        {
            InitializeComponent();

        }
    }
}
