/*
 * Builds the address editing screen from its XAML markup, pairing it with AddressPageModel through
 * the generic base page.
 */
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.EditPersonalDetails
{
    public partial class AddressPage : BaseContentPage<AddressPageModel>
    {
        public AddressPage()
        {
            InitializeComponent();
        }
    }
}
