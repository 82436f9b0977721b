/*
 * Code-behind for the page typed to MedicalClaimPageModel, presented by MvvmCross with NoHistory
 * so it is not kept in the back stack.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels.Claims.Medical;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.Medical
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class MedicalClaimPage : BaseContentPage<MedicalClaimPageModel>
    {
        public MedicalClaimPage()
        {
            InitializeComponent();
        }
    }
}
