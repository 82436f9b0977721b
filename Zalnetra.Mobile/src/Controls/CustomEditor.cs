using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    /// <summary>
    /// Multi-line text input; the Editor counterpart of CustomEntry, which the special characters
    /// behaviour attaches to.
    /// </summary>
    public class CustomEditor : Editor
    {
    }
}
