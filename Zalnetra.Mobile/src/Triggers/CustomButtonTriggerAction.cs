/*
 * Sets a CustomButton's background when the trigger fires; a BackgroundColor left at
 * default(Color) changes nothing, and other senders are ignored.
 */
using Zalnetra.Mobile.Controls;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Triggers
{
    public class CustomButtonTriggerAction : TriggerAction<VisualElement>
    {
        public Color BackgroundColor { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            if (sender is CustomButton btnSender)
            {
                if (BackgroundColor != default)
                    btnSender.BackgroundColor = BackgroundColor;
            }
        }
    }
}
