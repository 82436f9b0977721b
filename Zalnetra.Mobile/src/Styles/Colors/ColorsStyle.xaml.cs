/*
 * Code-behind for a XAML-compiled resource dictionary; the constructor loads its XAML-defined
 * entries through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Styles.Colors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorsStyle : ResourceDictionary
    {
        public ColorsStyle()
        {
            InitializeComponent();
        }
    }
}
