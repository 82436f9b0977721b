using Android.App;
using Zalnetra.Mobile.Common.BuildService;

namespace Zalnetra.Mobile.Droid.Services
{
    /// <summary>
    /// The app's version name and version code, as the installed package declares them.
    /// </summary>
    public class BuildServiceDroid : IBuildService
    {
        public string GetVersion()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int GetBuild()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
