/*
 * Builds the date-of-birth editing screen from its XAML markup, pairing it with DobPageModel
 * through the base page.
 */
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.EditPersonalDetails
{
    public partial class DobPage : BaseContentPage<DobPageModel>
    {
        public DobPage()
        {
            InitializeComponent();
        }
    }
}
