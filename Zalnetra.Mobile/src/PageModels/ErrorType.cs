/*
 * Four error kinds: general, offline, deployment and obsolete version; Error is default.
 */
namespace Zalnetra.Mobile.PageModels
{
    public enum ErrorType
    {
        Error,

        Offline,

        Deployment,

        ObsoleteVersion
    }
}
