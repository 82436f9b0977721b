using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// Button whose background CustomButtonTriggerAction sets.
    /// </summary>
    public class CustomButton : Button
    {
    }
}
