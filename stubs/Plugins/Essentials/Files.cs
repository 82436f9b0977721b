// Stands in for Xamarin.Essentials' MediaPicker (capture), FilePicker, FileResult, PickOptions and
// FilePickerFileType: the camera or picker shows on the device, and the file shot or picked is
// the device's next file (Zalnetra.Stubs.DeviceHost.NextFilePath).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Zalnetra.Stubs;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A file the user shot or picked.
    /// </summary>
    public class FileResult
    {
        private static readonly Dictionary<string, string> _contentTypes = new Dictionary<string, string>
        {
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
            { ".gif", "image/gif" },
            { ".bmp", "image/bmp" },
            { ".pdf", "application/pdf" }
        };

        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        /// <summary>
        /// The MIME type by the file's extension; application/octet-stream when unknown.
        /// </summary>
        public string ContentType =>
            _contentTypes.TryGetValue(Path.GetExtension(FullPath).ToLowerInvariant(), out var type) ? type : "application/octet-stream";

        /// <summary>
        /// Opens the file's bytes; the caller disposes the stream.
        /// </summary>
        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    /// <summary>
    /// The file types the picker offers, per platform.
    /// </summary>
    public class FilePickerFileType
    {
        private readonly IDictionary<DevicePlatform, IEnumerable<string>> _fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            _fileTypes = fileTypes;
        }

        internal IEnumerable<string> Value =>
            _fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : new string[0];
    }

    /// <summary>
    /// What the file picker offers.
    /// </summary>
    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    /// <summary>
    /// The device's file picker.
    /// </summary>
    public static class FilePicker
    {
        /// <summary>
        /// Null when the user cancels (no next file on the device).
        /// </summary>
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var types = options?.FileTypes == null ? "*" : string.Join(" ", options.FileTypes.Value);
            var path = DeviceHost.TakeNextFile("pick-file", types);
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    /// <summary>
    /// The device's camera.
    /// </summary>
    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        /// <summary>
        /// Null when the user cancels (no next file on the device).
        /// </summary>
        public static Task<FileResult> CapturePhotoAsync()
        {
            var path = DeviceHost.TakeNextFile("camera", "photo");
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }
}
