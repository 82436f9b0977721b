/*
 * Builds the name editing screen from its XAML markup, pairing it with NamePageModel through the
 * generic base page.
 */
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.EditPersonalDetails
{
    public partial class NamePage : BaseContentPage<NamePageModel>
    {
        public NamePage()
        {
            InitializeComponent();
        }
    }
}
