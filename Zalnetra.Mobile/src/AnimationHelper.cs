/*
 * Extension methods that fade an element in or out, to opacity 1 or 0, over 500 ms with a sine
 * ease-in-out curve; a null element completes at once without animating.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public static class AnimationHelper
    {
        const uint animationLength = 500;

        public static async Task AppearingAnimation(this VisualElement visualElement)
        {
            if (visualElement != null)
                await visualElement.FadeTo(1, animationLength, Easing.SinInOut);
        }

        public static async Task DisappearingAnimation(this VisualElement visualElement)
        {
            if (visualElement != null)
                await visualElement.FadeTo(0, animationLength, Easing.SinInOut);
        }
    }
}
