/*
 * Turns a camera capture, a gallery multi-pick or a file pick into PhotoMediaFile objects that
 * carry the bytes, a cleaned file name, a size in megabytes, paths and a content type. Each method
 * reads the whole stream into memory and uses ConvertBytesToMegabytes for Size. A null return
 * means nothing usable was obtained, whether from an unsupported device, a denied permission, or
 * an empty or cancelled pick.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.Extensions.Strings;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Zalnetra.Mobile.Services
{
    public class FormsCamera : ICamera
    {
        public FormsCamera(IImageService imageService)
        {
            _imageService = imageService;
        }

        /// <summary>
        /// Compared with the lowercased content type in PickAndShow, so "image/png" counts as a
        /// photo and "application/pdf" as a plain file.
        /// </summary>
        private const string PHOTO_START_CONTENT_TYPE = "image";

        private readonly IImageService _imageService;

        /// <summary>
        /// Returns null when storage-write permission is not granted, capture is unsupported, or no
        /// photo comes back; the permission prompt runs before the support check.
        /// </summary>
        public async Task<PhotoMediaFile> TakePhotoAsBytes(CancellationToken token)
        {
            var isGranted = true;

            var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            isGranted &= status == PermissionStatus.Granted;

            if (!MediaPicker.IsCaptureSupported || !isGranted)
                return null;

            var photo = await MediaPicker.CapturePhotoAsync();

            if (photo == null)
                return null;

            var stream = await photo.OpenReadAsync();

            // The bytes returned by the image service, not the raw capture, set both Data and
            // Size.
            var bytes = _imageService.RotateImage(stream.ToBytes());

            PhotoMediaFile photoMediaFile =
                new PhotoMediaFile(MediaType.Photo)
                {
                    FileName = photo.FileName.RemoveSpecialCharacters(),
                    Data = bytes,
                    Size = ConvertBytesToMegabytes(bytes.Length),
                    Path = photo.FullPath,
                    AlbumPath = photo.FullPath,
                    ContentType = photo.ContentType
                };

            return photoMediaFile;
        }

        /// <summary>
        /// Picks at full size with quality 90 and no metadata; returns null when picking is
        /// unsupported or the pick result is null or empty.
        /// </summary>
        public async Task<PhotoMediaFile[]> LoadPhotosFromGallery(CancellationToken token)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
                return null;

            var photos = await CrossMedia.Current.PickPhotosAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Full,
                CompressionQuality = 90,
                SaveMetaData = false
            }, null, token);

            // Check for a null result
            if (photos == null)
                return null;

            if (photos != null && photos.Any())
            {
                var photoFiles = new System.Collections.Generic.List<PhotoMediaFile>();

                foreach (var item in photos)
                {
                    var bytes = item.GetStream().ToBytes();

                    // The text after the last dot of the last path segment becomes the subtype, so
                    // "/DCIM/img_01.jpg" gives "image/jpg"; a name without a dot is used whole.
                    var contentType = item.Path.Split('/').Last().Split('.').Last();
                    photoFiles.Add(
                      new PhotoMediaFile(MediaType.Photo)
                      {
                          FileName = item.Path.Split('/').Last().RemoveSpecialCharacters(),
                          Data = bytes,
                          Size = ConvertBytesToMegabytes(bytes.Length),
                          Path = item.Path,
                          AlbumPath = item.AlbumPath,
                          ContentType = $"image/{contentType}"
                      });
                }

                return photoFiles.ToArray();
            }

            return null;
        }

        /// <summary>
        /// A non-empty types list filters the picker with the same strings on iOS and Android;
        /// otherwise null options are passed. The picked file comes back as a one-element array, or
        /// null when nothing is picked.
        /// </summary>
        public async Task<PhotoMediaFile[]> PickAndShow(string[] types = null)
        {
            PickOptions options = null;

            if (types != null && types.Any())
            {
                var filter = new FilePickerFileType(
                new System.Collections.Generic.Dictionary<DevicePlatform, System.Collections.Generic.IEnumerable<string>>
                {
                    { DevicePlatform.iOS, types },
                    { DevicePlatform.Android, types }
                });

                options = new PickOptions
                {
                    FileTypes = filter
                };
            }

            var result = await FilePicker.PickAsync(options);
            if (result != null)
            {
                var bytes = (await result.OpenReadAsync()).ToBytes();
                var size = ConvertBytesToMegabytes(bytes.Length);

                var photoMediaFile = new PhotoMediaFile(result.ContentType.ToLower().StartsWith(PHOTO_START_CONTENT_TYPE) ? MediaType.Photo : MediaType.File)
                {
                    FileName = result.FileName.RemoveSpecialCharacters(),
                    Data = bytes,
                    Size = size,
                    Path = result.FullPath,
                    AlbumPath = result.FullPath,
                    ContentType = result.ContentType
                };

                return new[] { photoMediaFile };
            }

            return null;
        }

        /// <summary>
        /// Divides by 1024 twice in float arithmetic, so 1,572,864 bytes gives 1.5 and 0 gives 0.
        /// </summary>
        public static double ConvertBytesToMegabytes(long bytes)
        {
            return (bytes / 1024f) / 1024f;
        }
    }
}
