/*
 * Contract for reading the app's version as a string and its build as an integer.
 */
namespace Zalnetra.Mobile.Common.BuildService
{
    public interface IBuildService
    {
        string GetVersion();
        int GetBuild();
    }
}
