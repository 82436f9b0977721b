/*
 * Builds the view-message screen from its XAML markup, pairing it with ViewMessagePageModel
 * through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Messages
{
    public partial class ViewMessagePage : BaseContentPage<ViewMessagePageModel>
    {
        public ViewMessagePage()
        {
            InitializeComponent();
        }
    }
}
