// Stand-in for the services the Android head registers for the app: the device (its
// identifier, its address, the web view's cookies) and the installed application (the store it
// came from: Google Play, as an install from the store does).
using BilleteraMovil.Helpers.DependencyServices;
using Plugin.DeviceInfo;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService;
using Xamarin.Forms;

namespace Host
{
    public static class DeviceServices
    {
        /// <summary>Registers the device services in Xamarin.Forms' DependencyService.</summary>
        public static void Register()
        {
            DependencyService.Register<IDevice, HostDevice>();
            DependencyService.Register<IApplication, HostApplication>();
        }
    }

    public class HostDevice : IDevice
    {
        public string GetIdentifier() => CrossDeviceInfo.Current.Id;

        public string GetIPAddress() => "127.0.0.1";

        /// <summary>Clears the cookies the host's web views share (see WebViews).</summary>
        public void ClearCookiesWebView() => WebViews.ClearCookies();
    }

    public class HostApplication : IApplication
    {
        public TypesStores GetStoreFromIntalletApp() => TypesStores.GooglePlay;
    }
}
