/*
 * Stands in for the device camera and file picker by returning fixed files embedded in this
 * assembly as already completed tasks. Loading from the gallery and taking a photo both return the
 * same PNG resource, while picking returns a PDF resource under a different file name. Every call
 * reads the resource again through Fake.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Interfaces.Platform;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    public class MockCamera : ICamera
    {
        /// <summary>
        /// The cancellation token is never checked, so the call cannot be cancelled.
        /// </summary>
        public Task<PhotoMediaFile[]> LoadPhotosFromGallery(CancellationToken token)
        {
            return Task.FromResult(new[] {
                new PhotoMediaFile(MediaType.Photo)
                {
                   Data = Fake("Zalnetra.Mobile.Common.test.png"),
                   FileName = "test.png",
                   ContentType = "image/png"
                }});
        }

		/// <summary>
		/// The types filter is ignored, and the result is always a single PDF marked as
		/// MediaType.File.
		/// </summary>
		public Task<PhotoMediaFile[]> PickAndShow(string[] types = null)
		{
            return Task.FromResult(new[] {
                new PhotoMediaFile(MediaType.File)
                {
                   Data = Fake("Zalnetra.Mobile.Common.PsychiatricSpecialistReport.pdf"),
                   FileName = "Test.pdf",
                   ContentType = "application/pdf"
            }});
		}

		public Task<PhotoMediaFile> TakePhotoAsBytes(CancellationToken token)
        {
            return Task.FromResult(new PhotoMediaFile(MediaType.Photo)
            {
                Data = Fake("Zalnetra.Mobile.Common.test.png"),
                FileName = "test.png",
                ContentType = "image/png"
            });
        }

        /// <summary>
        /// The path is a manifest resource name, which is prefixed with a namespace, rather than a
        /// file-system path.
        /// </summary>
        byte[] Fake(string path)
        {
            var assembly = typeof(MockCamera).GetTypeInfo().Assembly;
            byte[] bytes = null;
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                // The buffer is sized from the stream's Length, so the whole resource is read into
                // a single array.
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
            }
           return bytes;
        }

    }
}
