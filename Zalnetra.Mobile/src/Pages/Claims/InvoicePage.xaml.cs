/*
 * Builds the invoice screen from its XAML markup, pairing it with InvoicePageModel through the
 * generic base page.
 */
using Zalnetra.Mobile.PageModels.Claims;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Claims
{
    public partial class InvoicePage : BaseContentPage<InvoicePageModel>
    {
        public InvoicePage()
        {
            InitializeComponent();
        }
    }
}
