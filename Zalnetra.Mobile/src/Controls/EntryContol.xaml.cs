/*
 * A content view whose layout comes from its XAML markup, loaded by InitializeComponent.
 */
using Zalnetra.Mobile.Common;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    public partial class EntryContol : ContentView
    {
        public EntryContol()
        {
            InitializeComponent();
        }
    }
}
