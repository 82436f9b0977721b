// Stands in for Xamarin.Essentials' DevicePlatform, DeviceInfo, Launcher and PhoneDialer: the
// device is an Android phone, and what it opens or dials is reported to it (Zalnetra.Stubs.DeviceHost).
using System;
using System.Threading.Tasks;
using Zalnetra.Stubs;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A device operating system.
    /// </summary>
    public struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;
    }

    /// <summary>
    /// About the device.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// The operating system's version.
        /// </summary>
        public static string VersionString => Environment.OSVersion.Version.ToString();
    }

    /// <summary>
    /// Opens links in the device's apps.
    /// </summary>
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            DeviceHost.Report("open", uri.ToString());
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The device's phone dialer.
    /// </summary>
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            DeviceHost.Report("dial", number);
        }
    }
}
