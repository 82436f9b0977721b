/*
 * XAML-compiled resource dictionary; constructing it calls InitializeComponent, which fills the
 * dictionary from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Styles.Fonts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontsStyle : ResourceDictionary
    {
        public FontsStyle()
        {
            InitializeComponent();
        }
    }
}
