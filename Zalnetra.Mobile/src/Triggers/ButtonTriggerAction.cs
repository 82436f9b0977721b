/*
 * Recolours a Button's border, text and background from resource keys set on the action. Each
 * non-blank key is resolved through ResourcesHelper.GetColorOrDefault against the application
 * resources. Blank keys leave that property unchanged, and senders that are not Buttons are
 * ignored.
 */
using Zalnetra.Mobile.Controls;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Triggers
{
    public class ButtonTriggerAction : TriggerAction<VisualElement>
    {
        public string BorderColorResourceKey { get; set; }

        public string TextColorResourceKey { get; set; }

        public string BackgroundColorResourceKey { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            if (sender is Button btnSender)
            {
                if (!string.IsNullOrWhiteSpace(BorderColorResourceKey))
                {
                    // Gray is passed as the default, but a key missing from the application
                    // resources is still resolved through the shared colours dictionary.
                    btnSender.BorderColor = ResourcesHelper.GetColorOrDefault(BorderColorResourceKey, Color.Gray, Application.Current.Resources);
                }

                if (!string.IsNullOrWhiteSpace(TextColorResourceKey))
                {
                    btnSender.TextColor = ResourcesHelper.GetColorOrDefault(TextColorResourceKey, Color.Gray, Application.Current.Resources);
                }

                if (!string.IsNullOrWhiteSpace(BackgroundColorResourceKey))
                {
                    btnSender.BackgroundColor = ResourcesHelper.GetColorOrDefault(BackgroundColorResourceKey, Color.Gray, Application.Current.Resources);
                }
            }
        }
    }
}
