// Stands in for Plugin.Connectivity (CrossConnectivity, IConnectivity, ConnectivityChanged):
// the connection state is the device's (Zalnetra.Stubs.DeviceHost.IsConnected).
using Plugin.Connectivity.Abstractions;
using Zalnetra.Stubs;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Handles a change of the device's connection.
    /// </summary>
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    /// <summary>
    /// The new connection state.
    /// </summary>
    public class ConnectivityChangedEventArgs : System.EventArgs
    {
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// The device's network connection.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    /// <summary>
    /// Gives the connectivity of the device.
    /// </summary>
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();

        private class DeviceConnectivity : IConnectivity
        {
            public DeviceConnectivity()
            {
                DeviceHost.ConnectivityChanged += connected =>
                    ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
            }

            public bool IsConnected => DeviceHost.IsConnected;

            public event ConnectivityChangedEventHandler ConnectivityChanged;
        }
    }
}
