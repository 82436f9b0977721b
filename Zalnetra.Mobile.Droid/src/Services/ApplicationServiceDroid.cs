using Android.App;
using Android.Content;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.BuildService;

namespace Zalnetra.Mobile.Droid.Services
{
    /// <summary>
    /// The first run is recorded in the app's preferences under the NotFirstRun setting's name, apart
    /// from the secure storage that a first run clears.
    /// </summary>
    public class ApplicationServiceDroid : IApplicationService
    {
        private readonly IBuildService _buildService;

        public ApplicationServiceDroid(IBuildService buildService)
        {
            _buildService = buildService;
        }

        public string GetApplicationVersion()
        {
            return $"{_buildService.GetVersion()} ({_buildService.GetBuild()})";
        }

        /// <summary>
        /// True only the first time it is asked after the app is installed.
        /// </summary>
        public bool IsFirstRun()
        {
            var preferences = Application.Context.GetSharedPreferences(Constants.General.ApplicationName, FileCreationMode.Private);
            var key = ConfigurationReader.NotFirstRunSetting;

            if (preferences.GetString(key, null) != null)
            {
                return false;
            }

            preferences.Edit().PutString(key, bool.TrueString).Commit();
            return true;
        }
    }
}
