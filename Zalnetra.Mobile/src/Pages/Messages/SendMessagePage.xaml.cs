/*
 * Builds the send-message screen from its XAML markup, pairing it with SendMessagePageModel
 * through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Messages
{
    public partial class SendMessagePage : BaseContentPage<SendMessagePageModel>
    {
        public SendMessagePage()
        {
            InitializeComponent();
        }
    }
}
