/*
 * Code-behind for the page typed to MedicalClaimRequirementsPageModel; with NoHistory set,
 * MvvmCross does not keep it in navigation history, and construction only loads the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Pages.Base;

using Zalnetra.Mobile.PageModels.Claims.Medical;

namespace Zalnetra.Mobile.Pages.Claims.Medical
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class MedicalClaimRequirementsPage : BaseContentPage<MedicalClaimRequirementsPageModel>
    {
        public MedicalClaimRequirementsPage()
        {
            InitializeComponent();
        }
    }
}
