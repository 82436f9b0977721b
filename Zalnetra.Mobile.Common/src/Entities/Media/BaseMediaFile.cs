/*
 * Media file model for data binding: Data and HasError raise change notifications through
 * SetProperty, while other properties change silently. Extension is derived from FileName and
 * drives both the file-type check and the BMP test.
 */
using System;
using System.Linq;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.Upload;

namespace Zalnetra.Mobile.Common.Entities.Media
{
    public abstract class BaseMediaFile : MvxNotifyPropertyChanged
    {
        private bool _hasError;
        private byte[] _data;

        public BaseMediaFile(MediaType mediaType)
        {
            MediaType = mediaType;
        }

        public MediaType MediaType { get; }

        public string FileName { get; set; }

        public byte[] Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        public string Path { get; set; }

        public string AlbumPath { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// Takes the last dot-separated part and lowercases it. "scan.Photo.JPG" gives "jpg", a
        /// name without a dot gives the whole name, and a null FileName gives null.
        /// </summary>
        public string Extension => FileName?.Split('.').Last().ToLower();

        public double Size { get; set; }

        public bool HasError
        {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        /// <summary>
        /// A null or empty list gives false. Each FileType.Extension must be non-null and include
        /// the leading dot, because ".jpg" is compared with "." plus Extension.
        /// </summary>
        public bool IsValidFileType(FileType[] types)
        {
            if (types == null || !types.Any())
            {
                return false;
            }

            return types.Any(x => x.Extension.ToLower() == $".{Extension}");
        }
    }

    public class PhotoMediaFile : BaseMediaFile
    {
        public PhotoMediaFile(MediaType mediaType) : base(mediaType)
        {

        }

        public bool IsBMP => !string.IsNullOrWhiteSpace(Extension) && Extension.ToLower() == "bmp";
    }
}
