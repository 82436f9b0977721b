/*
 * Declares photo sources. TakePhotoAsBytes returns one PhotoMediaFile and the other two return
 * arrays. PickAndShow takes no token, and its types argument defaults to null.
 */
using Zalnetra.Mobile.Common.Entities.Media;
using System.Threading;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.Interfaces.Platform
{
    public interface ICamera
    {
        Task<PhotoMediaFile> TakePhotoAsBytes(CancellationToken token);

        Task<PhotoMediaFile[]> LoadPhotosFromGallery(CancellationToken token);

        Task<PhotoMediaFile[]> PickAndShow(string[] types = null);
    }
}
