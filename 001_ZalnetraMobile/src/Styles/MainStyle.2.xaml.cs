using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainStyle : ResourceDictionary
    {
        public MainStyle()
        {

        }
    }
}
