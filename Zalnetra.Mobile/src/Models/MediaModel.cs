/*
 * Wraps a media file's bytes and media type as a bindable model, with implicit conversions to raw
 * bytes and from BaseMediaFile; a null input converts to null either way. Setting Source raises
 * property change through SetProperty, so bound views update, and Dispose clears Source the same
 * way.
 */
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Media;
using System;

namespace Zalnetra.Mobile.Models
{
    public class MediaModel : MvxNotifyPropertyChanged, IDisposable
    {
        public MediaModel(MediaType mediaType)
        {
            MediaType = mediaType;
        }

        private byte[] _source;

        public MediaType MediaType { get; }
        public byte[] Source
        {
            get => _source;
            set
            {
                SetProperty(ref _source, value);
            }
        }

        public static implicit operator byte[](MediaModel model)
        {
            if (model is null)
            {
                return null;
            }

            return model.Source;
        }

        public static implicit operator MediaModel(BaseMediaFile file)
        {

            if (file is null)
            {
                return null; 
            }

            return new MediaModel(file.MediaType) { Source = file.Data };
        }

        public bool HasData()
        {
            return _source != null;
        }
        /// <summary>
        /// MemberwiseClone copies only the reference to the byte array, so the copy and the
        /// original share one array.
        /// </summary>
        public MediaModel ShallowCopy()
        {
            return (MediaModel)MemberwiseClone();
        }

        /// <summary>
        /// byte[].Equals is reference equality, so this is true only when both models hold data and
        /// share the same array instance, as after ShallowCopy.
        /// </summary>
        public bool Compare(MediaModel mediaModel)
        {
            if (mediaModel is null)
            {
                return false;
            }

            return HasData() && mediaModel.HasData() && Source.Equals(mediaModel.Source);
        }

        public void Dispose()
        {
            Source = null;
        }
    }
}
