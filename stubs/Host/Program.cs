// Stand-in for the Android head's launcher: starts the platform and the device services,
// creates the real App and starts it, then shows the screen as text and reads commands from
// the console. The wallet server replacement must be running (see README).
using System;
using System.IO;
using BilleteraMovil;
using BilleteraMovil.Resources;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Services;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Xamarin.Essentials.FileSystem.DeviceFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "device");
            Start();
            var screen = new Screen();
            HostApp.Start(() => new App());
            screen.Console(Console.In, Console.Out);
        }

        /// <summary>Starts the platform and registers the device's services; the network check goes to the wallet server.</summary>
        public static void Start()
        {
            HostPlatform.Init();
            DeviceServices.Register();
            ServiceXamarinEssentials.ReachabilityUrl = AppGlobalConst.UrlWebServicesProduction;
        }
    }
}
