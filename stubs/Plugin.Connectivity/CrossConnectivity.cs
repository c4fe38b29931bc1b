// Stand-in for Xam.Plugin.Connectivity (the device's network state): the host machine's
// network state.
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// This interface has only IsConnected, while the plugin's also has connection types and a
    /// ConnectivityChanged event.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static IConnectivity current;

        public static IConnectivity Current => current ?? (current = new ConnectivityImplementation());
    }

    internal class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
