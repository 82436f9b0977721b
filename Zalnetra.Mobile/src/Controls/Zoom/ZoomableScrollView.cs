using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls.Zoom
{
    /// <summary>
    /// Scroll view that the platform renderer lets the user pinch to zoom.
    /// </summary>
    public class ZoomableScrollView : ScrollView
    {
    }
}
