/*
 * Works on raw PDF bytes: returns a width and height tuple, renders to a stream, or renders to an
 * ImageDetails array.
 */
using Zalnetra.Mobile.Common.Entities;
using System.IO;

namespace Zalnetra.Mobile.Services
{
    public interface IPdfRenderer
    {
        (double width, double height) GetPdfSize(byte[] documentData);

        Stream RenderToStream(byte[] documentData);

        ImageDetails[] RenderToImageDetails(byte[] documentData);
    }
}
