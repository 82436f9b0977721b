/*
 * Code-behind that pairs the XAML layout with its page model through the generic base page, with
 * no extra logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages
{
    public partial class PersonalExclusionsPage : BaseContentPage<PersonalExclusionsPageModel>
    {
        public PersonalExclusionsPage()
        {
            InitializeComponent();
        }
    }
}
