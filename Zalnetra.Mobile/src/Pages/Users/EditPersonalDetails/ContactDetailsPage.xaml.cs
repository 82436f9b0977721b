/*
 * Builds the contact details editing screen from its XAML markup, pairing it with
 * ContactDetailsPageModel through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.EditPersonalDetails
{
    public partial class ContactDetailsPage : BaseContentPage<ContactDetailsPageModel>
    {
        public ContactDetailsPage()
        {
            InitializeComponent();
        }
    }
}
