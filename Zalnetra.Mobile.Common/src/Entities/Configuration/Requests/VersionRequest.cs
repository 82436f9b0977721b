/*
 * Carries a version number as a string, not as a parsed version.
 */
namespace Zalnetra.Mobile.Common.Entities.Configuration.Requests
{
    public class VersionRequest
    {
        public string VersionNumber { get; set; }
    }
}
