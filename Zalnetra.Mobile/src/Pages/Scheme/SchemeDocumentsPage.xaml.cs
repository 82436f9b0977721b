/*
 * Builds the scheme documents screen from its XAML markup, pairing it with
 * SchemeDocumentsPageModel through the generic base page.
 */
using Zalnetra.Mobile.PageModels.Scheme;
using Zalnetra.Mobile.Pages.Base;

namespace Zalnetra.Mobile.Pages.Scheme
{
    public partial class SchemeDocumentsPage : BaseContentPage<SchemeDocumentsPageModel>
    {
        public SchemeDocumentsPage()
        {
            InitializeComponent();
        }
    }
}
