using System.Threading.Tasks;
using Xamarin.Essentials;
using Zalnetra.Mobile.Common.FileHelper;

namespace Zalnetra.Mobile.Droid.Services
{
    /// <summary>
    /// Offers a file to the apps that can take it, through the system's share sheet.
    /// </summary>
    public class ShareDroid : IShare
    {
        public Task Show(string title, string message, string filePath)
        {
            return Share.RequestAsync(new ShareFileRequest
            {
                Title = title,
                File  = new ShareFile(filePath)
            });
        }
    }
}
