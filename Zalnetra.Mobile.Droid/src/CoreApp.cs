using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common;

namespace Zalnetra.Mobile.Droid
{
    /// <summary>
    /// The core application: loads the member's stored context before any page reads it.
    /// </summary>
    public class CoreApp : MvxApplication
    {
        public override void Initialize()
        {
            ApplicationContext.Initialize(new ApplicationContextSecureStorageHelper());
        }
    }
}
