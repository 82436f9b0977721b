/*
 * Reusable content view whose layout is defined in XAML and built here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.PartialViews
{
    public partial class TitleViewContent : ContentView
    {
        public TitleViewContent()
        {
            InitializeComponent();
        }
    }
}
