/*
 * Code-behind for the page typed to MedicalClaimOutcomePageModel; NoHistory asks the MvvmCross
 * presenter not to keep this page in navigation history, and the constructor only loads its XAML.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels.Claims.Medical;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.Medical
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class MedicalClaimOutcomePage : BaseContentPage<MedicalClaimOutcomePageModel>
    {
        public MedicalClaimOutcomePage()
        {
            InitializeComponent();
        }
    }
}
