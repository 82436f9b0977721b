/*
 * Declares image operations that each take and return byte arrays; Compress defaults
 * compressionQuality to 1.
 */
namespace Zalnetra.Mobile.Common.Interfaces.Platform
{
    public interface IImageService
    {
        byte[] Compress(byte[] source, int compressionQuality = 1);

        byte[] GetJpgFromHEIC(byte[] imageAsBytes);

        byte[] ResizeImage(byte[] imageData, double delta);

        byte[] RotateImage(byte[] imageData);
    }
}
