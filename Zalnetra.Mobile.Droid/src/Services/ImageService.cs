/*
 * Decodes image bytes into Android bitmaps, re-encodes them as JPEG after lossy compression,
 * proportional scaling or a quarter turn, and returns the new bytes. Each method decodes its own
 * input and keeps no state between calls.
 */
using Android.Graphics;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using System.IO;
namespace Zalnetra.Mobile.Droid.Services
{
    public class ImageService : IImageService
    {
        /// <summary>
        /// compressionQuality goes straight to Bitmap.Compress as the 0 to 100 JPEG quality, so the
        /// default of 1 gives almost the lowest quality.
        /// </summary>
        public byte[] Compress(byte[] source, int compressionQuality = 1)
        {
            byte[] compressedData = null;
            var bitmap = BitmapFactory.DecodeByteArray(source, 0, source.Length);
            using (Stream stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, compressionQuality, stream);
                compressedData = stream.ToBytes();
            }
            return compressedData;
        }

        public byte[] GetJpgFromHEIC(byte[] imageAsBytes)
        {

            return imageAsBytes;
        }

        /// <summary>
        /// Scales both sides by delta while keeping the aspect ratio. Example: a 4000x3000
        /// landscape image with delta 0.5 gives width 2000, ratio 2, height 3000/2 = 1500, then
        /// JPEG at quality 100.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, double delta)
        {
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InPurgeable = true
            };
            // load the original Bitmap
            Bitmap bm = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            // original measurements
            float newHeight = 0;
            float newWidth = 0;
            int origHeight = bm.Height;
            int origWidth = bm.Width;

            var origDeltaHeight = origHeight * (float)delta;
            var origDeltaWidth = origWidth * (float)delta;

            // Only the longer side is multiplied by delta, and the other side is derived through
            // the ratio, so both shrink or grow by the same factor. Square images take the
            // landscape branch.
            if (origHeight > origWidth)
            {
                // portrait
                newHeight = origDeltaHeight;
                var ratio = origHeight / origDeltaHeight;
                newWidth = origWidth / ratio;
            }
            else
            {
                // landscape
                newWidth = origDeltaWidth;
                var ratio = origWidth / origDeltaWidth;
                newHeight = origHeight / ratio;
            }

            // create the new Bitmap
            Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bm, (int)newWidth, (int)newHeight, true);
            // The source bitmap is recycled as soon as the scaled copy exists, releasing its pixel
            // memory early; bm must not be touched after this.
            bm.Recycle();
            using (var result = new MemoryStream())
            {
                resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, result);
                // Recycling is only done once Compress has written the bytes into the stream.
                resizedBitmap.Recycle();
                return result.ToArray();
            }
        }

        /// <summary>
        /// Always applies a single 90-degree turn to whatever bytes arrive, so calling it twice
        /// gives a half turn.
        /// </summary>
        public byte[] RotateImage(byte[] imageData)
        {
            var newImage = imageData;
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InPurgeable = true
            };
            // load the original Bitmap
            Bitmap original = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
            var matrix = new Matrix();
            matrix.PostRotate(90F);
            // The matrix is applied to the whole source rectangle, so the result has the original
            // width and height swapped.
            using (var bitmap = Bitmap.CreateBitmap(original, 0,0, original.Width, original.Height, matrix, true))
            {
                using (var result = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, result);
                    newImage = result.ToArray();
                }
            }
           
            return newImage;
        }
    }
}
