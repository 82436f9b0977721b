/*
 * Gets photos or files for upload from the camera, the photo gallery or a file picker. Each source
 * is gated on Xamarin.Essentials runtime permissions. GetPhoto starts RequestPermissions on the
 * main thread. For the gallery it lets the user pick "Photos" or "Files" from an action sheet. It
 * then requests the permissions that source needs and delegates the capture or pick to ICamera. If
 * a needed permission is refused, PermissionInfo shows an explanation and the method returns null.
 */
using System.Threading;
using Zalnetra.Mobile.Common.Interfaces.Platform;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Tools;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModelServices
{
    public class CameraService
    {
        private readonly ICamera _camera;

        public CameraService(ICamera camera)
        {
            _camera = camera;
        }

        public async Task<PhotoMediaFile[]> GetPhoto(bool fromGallery, CancellationToken token, string[] types = null)
        {
            // Queued on the main thread and not awaited, so these prompts run alongside the
            // requests GetPhoto makes below.
            Device.BeginInvokeOnMainThread(async () => await RequestPermissions());
            PhotoMediaFile[] files = null;
            if (fromGallery)
            {
                // No title and no destructive button. Any result other than "Photos" or "Files",
                // such as "Cancel", leaves files null.
                var choice = await AlertHelper.DisplayActionSheet("", "Cancel", null, new[] { "Photos", "Files" });

                if ("Photos" == choice)
                {
                    var photosPermission = await Permissions.RequestAsync<Permissions.Photos>();

                    var storageReadPermission = await Permissions.RequestAsync<Permissions.StorageRead>();

                    // Both permissions must be granted. Refusing either shows PermissionInfo and
                    // the method returns null.
                    if (photosPermission == PermissionStatus.Granted &&
                        storageReadPermission == PermissionStatus.Granted)
                    {
                        files = await _camera.LoadPhotosFromGallery(token);
                    }
                    else
                    {
                        PermissionInfo();
                    }
                }
                else if ("Files" == choice)
                {
                    var storageReadPermission = await Permissions.RequestAsync<Permissions.StorageRead>();

                    if (storageReadPermission == PermissionStatus.Granted)
                    {
                        // The types filter is passed straight to the picker and is null unless the
                        // caller supplies it.
                        files = await _camera.PickAndShow(types);
                    }
                    else
                    {
                        PermissionInfo();
                    }
                }
            }
            else
            {
                // Taking a photo needs camera and storage-write permission rather than the read
                // permissions used by the gallery paths.
                var cameraPermission = await Permissions.RequestAsync<Permissions.Camera>();

                var storageWritePermission = await Permissions.RequestAsync<Permissions.StorageWrite>();

                if (cameraPermission == PermissionStatus.Granted &&
                    storageWritePermission == PermissionStatus.Granted)
                {
                    var image = await _camera.TakePhotoAsBytes(token);
                    // A captured image is wrapped in a one-element array. A null capture returns
                    // null rather than an empty array.
                    files = image == null ? null : new[] { image };
                }
                else
                {
                    PermissionInfo();
                }
            }

            return files;
        }

        /// <summary>
        /// Prompts for camera and photos access only when the current status is not already
        /// Granted.
        /// </summary>
        public async Task RequestPermissions()
        {

            if (await Permissions.CheckStatusAsync<Permissions.Camera>() != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.Camera>();
            }

            if (await Permissions.CheckStatusAsync<Permissions.Photos>() != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.Photos>();
            }

        }

        private void PermissionInfo()
        {
            string message =
                "You will not be able to upload your invoices and proof of payment unless you grant the requested permissions.";
            // On iOS the message also tells the user to grant the permissions in Settings.
            if (Device.RuntimePlatform == Device.iOS)
            {
                message =
                    "You will not be able to upload your invoices and proof of payment unless you grant the requested permissions to GALLATRO Health in Settings";
            }
            AlertHelper.DisplayAlert("Info", message,
                      "Ok");
        }

    }
}
