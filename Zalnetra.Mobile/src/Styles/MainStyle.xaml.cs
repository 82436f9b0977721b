/*
 * Code-behind for a resource dictionary whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainStyle : Xamarin.Forms.ResourceDictionary
    {
        public MainStyle()
        {
            // Loads the resources declared in the paired XAML into this dictionary.
            this.InitializeComponent();
        }
    }
}
