// Stands in for Plugin.Permissions (CrossPermissions, PermissionsImplementation, StoragePermission,
// Permission, PermissionStatus): the answers are the device's (Zalnetra.Stubs.DeviceHost.DeniedPermissions).
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Zalnetra.Stubs;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// A permission group.
    /// </summary>
    public enum Permission
    {
        Storage
    }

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
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    /// <summary>
    /// A permission the app can check or request.
    /// </summary>
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }

    /// <summary>
    /// Reading and writing the device's storage.
    /// </summary>
    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage)
        {
        }
    }

    /// <summary>
    /// Gives the permissions of the device.
    /// </summary>
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    /// <summary>
    /// The device's permissions. Requests are answered at once, so no platform result has to be
    /// passed back (the Android head's OnRequestPermissionsResult has nothing pending).
    /// </summary>
    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(ToStatus(DeviceHost.IsGranted(new T().Permission.ToString())));
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(ToStatus(DeviceHost.RequestPermission(new T().Permission.ToString())));
        }

        /// <summary>
        /// True when the user has refused the permission, so the app should explain why it needs it.
        /// </summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(!DeviceHost.IsGranted(permission.ToString()));
        }

        private static PermissionStatus ToStatus(bool granted)
        {
            return granted ? PermissionStatus.Granted : PermissionStatus.Denied;
        }
    }
}
