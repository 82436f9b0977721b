// Stands in for Plugin.Media (CrossMedia, IMedia.PickPhotosAsync, PickMediaOptions, MediaFile):
// the gallery shows on the device, and the photo picked is the device's next file
// (Zalnetra.Stubs.DeviceHost.NextFilePath).
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Zalnetra.Stubs;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// The size photos are picked at.
    /// </summary>
    public enum PhotoSize
    {
        Full
    }

    /// <summary>
    /// How picked photos are delivered.
    /// </summary>
    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int CompressionQuality { get; set; } = 100;

        public bool SaveMetaData { get; set; } = true;
    }

    /// <summary>
    /// How the multiple-photo picker looks.
    /// </summary>
    public class MultiPickerOptions
    {
    }

    /// <summary>
    /// A photo on the device.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path, string albumPath)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        public string Path { get; }

        public string AlbumPath { get; }

        /// <summary>
        /// Opens the photo's bytes; the caller disposes the stream.
        /// </summary>
        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    /// <summary>
    /// The device's photo gallery.
    /// </summary>
    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }

        Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options, MultiPickerOptions pickerOptions, CancellationToken token);
    }
}

namespace Plugin.Media
{
    /// <summary>
    /// Gives the photo gallery of the device.
    /// </summary>
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();

        private class DeviceMedia : IMedia
        {
            public bool IsPickPhotoSupported => true;

            /// <summary>
            /// Null when the user cancels (no next file on the device).
            /// </summary>
            public Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options, MultiPickerOptions pickerOptions, CancellationToken token)
            {
                token.ThrowIfCancellationRequested();
                var path = DeviceHost.TakeNextFile("pick-photos", "gallery");
                return Task.FromResult(path == null ? null : new List<MediaFile> { new MediaFile(path, path) });
            }
        }
    }
}
