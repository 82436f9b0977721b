/*
 * Page bound to SelectMemberPageModel whose list clears its selection as soon as a row is picked,
 * so the same row can be tapped again.
 */
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class SelectMemberPage : BaseContentPage<SelectMemberPageModel>
    {
        public SelectMemberPage()
        {
            InitializeComponent();

            this.ProductsListView.ItemSelected += (s, e) =>
            {
                ((ListView)s).SelectedItem = null; //De-selects the row
            };
        }
    }
}
