/*
 * Pairs an image's data stream with its width and height as doubles.
 */
namespace Zalnetra.Mobile.Common.Entities
{
    using System.IO;

    public class ImageDetails
    {
        public Stream StreamData { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
