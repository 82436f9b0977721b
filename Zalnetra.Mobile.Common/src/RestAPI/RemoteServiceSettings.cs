/*
 * Holds one process-wide boolean flag, settable anywhere, defaulting to false.
 */
namespace Zalnetra.Mobile.Common.RestAPI
{
    public static class RemoteServiceSettings
    {
        public static bool UseMockedService { get; set; }
    }
}
