/*
 * Builds the messages screen from its XAML markup, pairing it with MessagesPageModel through the
 * generic base page.
 */
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Messages
{
    public partial class MessagesPage : BaseContentPage<MessagesPageModel>
    {
        public MessagesPage()
        {
            InitializeComponent();
        }
    }
}
