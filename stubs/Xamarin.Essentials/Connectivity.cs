// Stand-in for Xamarin.Essentials.Connectivity: the host machine's network state.
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Without a network this gives Local, where Xamarin.Essentials gives None.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.Local;
    }
}
