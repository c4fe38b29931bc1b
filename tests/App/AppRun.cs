using System;
using System.IO;
using System.Linq;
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
            return StartProcess();
        }

        /// <summary>
        /// Starts the app as a new process: without the home page and the running session that an
        /// earlier run kept in memory (a session left running would end this run's session early).
        /// </summary>
        Screen StartProcess()
        {
            typeof(BilleteraMovil.App).GetProperty("HomePage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Telnotor.Net.Mobile.Wallet.Core.Utilities.Task.TaskAppSessionManager.Instance.ExecuteEndSession(fromClose: false);
            Screen = new Screen();
            HostApp.Start(() => new BilleteraMovil.App());
            return Screen;
        }

        /// <summary>Closes the app and starts it again on the same device, as after a reboot.</summary>
        public Screen RestartApp()
        {
            Screen.Dispose();
            return StartProcess();
        }

        /// <summary>Signs in on the sign-in page with a document number.</summary>
        public void LogIn(string documentNumber)
        {
            Screen.WaitFor(text => text.Contains("entry document (Número de documento):"), 60);
            Screen.Type("document", documentNumber);
            Screen.Tap("Ingresar");
        }

        /// <summary>Signs in a user whose device is enrolled and returns the home page shown, once the start popup has closed by itself.</summary>
        public string StartLoggedIn(string documentNumber = "1020304050")
        {
            StartApp();
            LogIn(documentNumber);
            return Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil") && !text.Contains("-- popup"), 60);
        }

        /// <summary>Closes the notice above the keypad and types the token the bank sent to the phone, and OK.</summary>
        public void TypeToken()
        {
            Screen.WaitFor(text => text.Contains("Ingresa el valor OTP recibido") && text.Contains("-- popup"), 30);
            Screen.Back();
            foreach (char digit in Server.Outbox.Last().Split(' ').Last())
                Screen.Tap(digit.ToString());
            Screen.Tap("OK");
        }

        public void Dispose()
        {
            Screen?.Dispose();
            Server.Stop();
        }
    }
}
