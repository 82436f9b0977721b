/*
 * Builds the GP practice editing screen from its XAML markup, pairing it with GPPracticePageModel
 * through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Users.EditPersonalDetails
{
    public partial class GPPracticePage : BaseContentPage<GPPracticePageModel>
    {
        public GPPracticePage()
        {
            InitializeComponent();
        }
    }
}
