// Stands in for Xamarin.Essentials' Share: the file offered to other apps is reported to the device
// (Zalnetra.Stubs.DeviceHost).
using System.Threading.Tasks;
using Zalnetra.Stubs;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            DeviceHost.Report("share", $"{request.Title}: {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
