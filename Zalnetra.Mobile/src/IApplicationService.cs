/*
 * Reports the app's version string and whether this is the first run.
 */
namespace Zalnetra.Mobile
{
    public interface IApplicationService
    {
        string GetApplicationVersion();

        bool IsFirstRun();
    }
}
