// Stands in for the Android system resources provider of Xamarin.Forms.Platform.Android, which the
// Forms Application asks for its system styles.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// The device's system resources: the headless device brings none of its own.
    /// </summary>
    public sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
