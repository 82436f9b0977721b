/*
 * Code-behind for a Xamarin.Forms page typed to MedicalClaimNotEnabledPageModel through
 * BaseContentPage; the constructor only loads the page's XAML layout.
 */
using Zalnetra.Mobile.PageModels.Claims.Medical;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Claims.Medical
{
    public partial class MedicalClaimNotEnabledPage : BaseContentPage<MedicalClaimNotEnabledPageModel>
    {
        public MedicalClaimNotEnabledPage()
        {
            InitializeComponent();
        }
    }
}
