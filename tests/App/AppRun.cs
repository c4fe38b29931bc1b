using System;
using System.IO;
using Host;
using LocalServers;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess;

namespace BilleteraMovil.Tests.App
{
    /// <summary>
    /// The app as a user starts it: freshly installed on the host's device, against the wallet
    /// server replacement on http://localhost:5080/ (the address the app is built with).
    /// </summary>
    sealed class AppRun : IDisposable
    {
        public WalletServer Server { get; } = new WalletServer();
        public Screen Screen { get; private set; }

        public AppRun()
        {
            Server.Start();
        }

        /// <summary>Installs the app on an empty device and starts it; the screen shows what it shows.</summary>
        public Screen StartApp()
        {
            DataBase.Getcontext(DataBase.TypeDataSource.SQLite).RemoveDbLocal();
            string device = Path.Combine(Path.GetTempPath(), "billeteramovil-tests", "app-device");
            if (Directory.Exists(device))
                Directory.Delete(device, true);
            Xamarin.Essentials.FileSystem.DeviceFolder = device;
            Host.Program.Start();
            Screen = new Screen();
            HostApp.Start(() => new BilleteraMovil.App());
            return Screen;
        }

        public void Dispose() => Server.Stop();
    }
}
