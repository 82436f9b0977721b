// Stands in for Xamarin.Essentials' Permissions (CheckStatusAsync, RequestAsync and the Camera,
// Photos, StorageRead, StorageWrite permissions) and PermissionStatus: the answers are the device's
// (Zalnetra.Stubs.DeviceHost.DeniedPermissions, by the permission's class name).
using System.Threading.Tasks;
using Zalnetra.Stubs;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Whether a permission is held.
    /// </summary>
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    /// <summary>
    /// Checks and requests the app's permissions.
    /// </summary>
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(ToStatus(DeviceHost.IsGranted(typeof(TPermission).Name)));
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(ToStatus(DeviceHost.RequestPermission(typeof(TPermission).Name)));
        }

        private static PermissionStatus ToStatus(bool granted)
        {
            return granted ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        /// <summary>
        /// A permission, named by its class.
        /// </summary>
        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
