/*
 * Boots the wallet app and holds the static state its pages share, such as the selected provider,
 * card data, timeouts, configuration and the store row. The constructor runs in a fixed order: it
 * clears the profile when no session is active, forces the light theme, deletes cached files and
 * then reads the device data. It then loads the session timeouts from the first local Owner row,
 * loads the configuration, starts AppCenter crash reporting, resolves the store and finally shows
 * onboarding. Failures are wrapped in AppNotificationException and passed to
 * BaseViewModel.TraceException together with CloseApp. OnSleep and OnResume hand background
 * session tracking to TaskAppSessionManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BilleteraMovil;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.Core;
using BilleteraMovil.ViewModels;
using BilleteraMovil.ViewModels._1_Login.ModuloSeguridadSolvitor;
using BilleteraMovil.Views._1_Login.ModuloSeguridadSolvitor;
using BilleteraMovil.Views.Onboarding;

using Telnotor.Net.Mobile.Wallet.Core.DataAccess;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Telnotor.Net.Mobile.Wallet.Core.Entities;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.DependencyService;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using UserDevice = Telnotor.AppMovil.CoreWallet.Models.DataServices.UserDevice;
using Device = Xamarin.Forms.Device;
using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace BilleteraMovil
{
    public partial class App : Application
    {
        /// <summary>
        /// Numero de ducumento usuario para validacion de sesion en comercio
        /// </summary>
        public const string DocumentNumberUserForValidateInStore = "1000000000";

        /// <summary>
        /// Root page kept across navigation; EndSesionSolvitor sets it back to null when the
        /// session ends.
        /// </summary>
        internal static Page HomePage { get; set; }

        /// <summary>
        /// Llave de registro para el procesamiento de transacciones
        /// </summary>
        public static string TransactionAppKey { get; set; }

        /// <summary>
        /// Modelo que contiene la informacion de las tablas: (Favorito), (Covenant).
        /// </summary>
        public static Invoice CachedInMemoryInvoice { get; set; }

        /// <summary>
        /// Parametros de configuración del proveedor seleccionado
        /// </summary>
        public static Provider SelectedProvider { get; set; }

        /// <summary>
        /// Titulo de la cuenta de transferencia
        /// </summary>
        public static string AccountTransferTitle { get; set; }

        /// <summary>
        /// Fecha de vencimiento de la tarjeta origen de la transaccion.
        /// </summary>
        public static string CardExpiryDate { get; set; }

        /// <summary>
        /// Numero de la tarjeta origen de la transaccion.
        /// </summary>
        public static string CardNumber { get; set; }

        /// <summary>
        /// Controlador de sincronizacion de datos.
        /// </summary>
        private static bool? fullSynchronizationData = default;

        /// <summary>
        /// Control para determinar si fue una sincronizacion completa o no y respaldar información en la nube solo en caso de ser requerido
        /// </summary>
        /// <value>
        /// <c>true</c> if [full syncronization].
        /// </value>
        public static bool? FullSynchronizationData
        {
            // A null value means no synchronization result has been recorded yet, as opposed to
            // false.
            get { return fullSynchronizationData; }

            set { fullSynchronizationData = value; }
        }

        /// <summary>
        /// List of providers, kept alongside SelectedProvider for the whole app.
        /// </summary>
        public static List<Provider> Providers { get; set; }

        /// <summary>
        /// Tiempo de sesion en milisegundos
        /// </summary>
        public static int SessionTimeInMilliseconds { get; set; }

        /// <summary>
        /// Tiempo de transaccion en milisegundos
        /// </summary>
        public static int TransactionTimeInMilliseconds { get; set; }

        /// <summary>
        /// Servicio de navegacion
        /// </summary>
        public static IPopupNavigation ServicePopupNavigation { get; set; } = PopupNavigation.Instance;

        /// <summary>
        /// Datos del dispositivo.
        /// </summary>
        public static UserDevice UserDevice { get; private set; }

        /// <summary>
        /// Loaded in the constructor from UtilitiesCoreWallet for the current environment;
        /// AppCenter keys are read from it.
        /// </summary>
        public static ConfigurationParameters ConfigurationParameters { get; set; }

        /// <summary>
        /// Set only by GetStore, which finds the row for the detected store and then overwrites two
        /// of its fields.
        /// </summary>
        internal static OwnerStore OwnerStore { get; private set; }

        /// <summary>
        /// Fecha publicacion maxima a la cual tiene que actualizar el tercero
        /// </summary>
        public static DateTime DateLimitSesionUserForValidateInStore
        {
            // Returns a new fixed UTC instant on each read; it is not loaded from storage.
            get { return new DateTime(2024, 4, 15, 0, 0, 0, DateTimeKind.Utc); }
        }

        /// <summary>
        /// Each read asks DataBase.Getcontext for the SQLite data source.
        /// </summary>
        public static IManagement BDSQLite => DataBase.Getcontext(DataBase.TypeDataSource.SQLite);

        internal static void GetStore()
        {
            // Any failure, such as a missing row or a missing enum name, is rethrown as one
            // AppNotificationException with StatusCode "00".
            try
            {
                // Platforms other than iOS and Android keep Unknown.
                TypesStores store = TypesStores.Unknown;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    store = TypesStores.AppleStore;
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android a platform service reports which store installed the app.
                    store = DependencyService.Get<IApplication>().GetStoreFromIntalletApp();
                    // Debug deployments and unrecognized installers are both treated as Testing,
                    // so they still match a stored row.
                    store = ((store == TypesStores.FromDebugVS) || (store == TypesStores.Unknown)) ? TypesStores.Testing : store;
                }

                // Matches on the enum's integer value, so the Store column must store these enum
                // numbers.
                OwnerStore = BDSQLite.GetTableInfo<OwnerStore>().Find(os => os.Store == (int)store);
                // The store's enum name is looked up as a member of MajorDatabaseVersionSupported,
                // so that enum needs a member with the same name as each store; otherwise
                // Enum.Parse throws ArgumentException.
                OwnerStore.DataBaseMajorVersion = (int)Enum.Parse(typeof(MajorDatabaseVersionSupported), store.ToString());
                // Overwrites whatever publication date the row held with a fixed UTC value.
                OwnerStore.Published = new DateTime(2022, 5, 17, 16, 0, 0, DateTimeKind.Utc);
            }
            catch (Exception ex)
            {
                throw new AppNotificationException(ex.Message, ex)
                {
                    HelpLink = ex.StackTrace,
                    StatusCode = "00",
                    Source = "Class App.cs; Propiedad: App.Store",
                    DatabaseMessage = "¡Error! No fue posible cargar datos locales",
                    Observations = "No fue posible leer, escribir o calcular el valor del campo App.Store",
                };
            }
        }

        /// <summary>
        /// Obtiene o establece los valores
        /// </summary>
        public static string LogOutURL { get; set; }

        /// <summary>
        /// Gets or sets the redirect URL.
        /// </summary>
        public static string RedirectURL { get; set; }

        protected override void OnResume()
        {
            // Paired with OnSleep: the session manager checks the time spent in the background
            // before the user continues.
            TaskAppSessionManager.Instance.ValidateSessionBackground();
        }

        /// <summary>
        /// Método a ejecutar cuando la App pasa a segundo plano.
        /// </summary>
        protected override void OnSleep()
        {
            // Starts the background timer that OnResume later checks.
            TaskAppSessionManager.Instance.StartSessionBackground();
        }

        public App()
        {
            // The preference defaults to false when missing, so on a fresh install the stored
            // profile is also cleared.
            if (!Preferences.Get("ActiveSession", false))
            {
                Settings.UserProfile = string.Empty;
            }

            InitializeComponent();

            try
            {
                // The light theme is forced at startup and reapplied whenever the OS theme
                // changes, so the dark theme never takes effect.
                Application.Current.UserAppTheme = OSAppTheme.Light;

                Application.Current.RequestedThemeChanged += (s, a) =>
                {
                    Application.Current.UserAppTheme = OSAppTheme.Light;
                };

                // Clean Data Cache and My Files.
                ClearAllDataApplication();

                UserDevice = WebViewLoginViewModel.GetUserDevice();
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(
        "YOUR_SYNCFUSION_LICENSE_KEY");

                // Makes the Android window resize when the soft keyboard opens, so inputs are not
                // covered.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(
                    this,
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

                // Wraps the popup service in the shared navigation helper before any page can open
                // a popup.
                AdministratorPopUpNavegation._instance = new AdministratorPopUpNavegationPage(ServicePopupNavigation);

                // Only the first Owner row is used; if there is none, both timeouts stay at 0.
                var session = BDSQLite.GetTableInfo<Owner>().FirstOrDefault();
                if (session != null)
                {
                    SessionTimeInMilliseconds = SetMilliseconds(session.SessionTimeOut);
                    TransactionTimeInMilliseconds = SetMilliseconds(session.TransactionTimeOut);
                }

                ConfigurationParameters = UtilitiesCoreWallet.GetConfigurationParameters(UtilitiesCoreWallet.environment);
                // Builds the per-platform secret as "ios=key;android=key;" and enables only the
                // Crashes service.
                AppCenter.Start("ios=" + ConfigurationParameters.AppCenterKeyIOS + ";android=" + ConfigurationParameters.AppCenterKeyAndroid + ";", typeof(Crashes));

                // Must follow ConfigurationParameters and precede the first page, since later code
                // reads OwnerStore.
                GetStore();
                AppStartupTasks();
            }
            catch (AppNotificationException aex)
            {
                // Blocks the constructor until the error has been traced; CloseApp is passed so
                // the handler can end the process.
                BaseViewModel.TraceException(aex, true, CloseApp, true).Wait();
            }
            catch (Exception ex)
            {
                BaseViewModel.TraceException(
                new AppNotificationException(ex.Message, ex)
                {
                    Source = "App(); Ln 174",
                    DatabaseMessage = "¡Error! No fue posible inicializar datos locales",
                    Observations = "No fue posible iniciar la subrutina para el constructor de la clase App()",
                },
                true, CloseApp,
                true).Wait();
            }
        }

        /// <summary>
        /// Sets the milliseconds.
        /// </summary>
        /// <param name="sessionTimeOut">The session time out.</param>
        /// <returns>
        /// Milliseconds.
        /// </returns>
        private int SetMilliseconds(string sessionTimeOut)
        {
            // The "c" format expects [-][d.]hh:mm:ss[.fffffff]; for example "00:05:00" gives
            // 300000 ms. A span above about 24.8 days makes Convert.ToInt32 throw
            // OverflowException, which reaches the constructor's general catch.
            if (TimeSpan.TryParseExact(sessionTimeOut, "c", CultureInfo.InvariantCulture, out TimeSpan time))
            {
                return Convert.ToInt32(time.TotalMilliseconds);
            }
            else
            {
                // An unparsable timeout stops startup through the constructor's
                // AppNotificationException handler.
                throw new AppNotificationException
                {
                    Source = "App(); Ln 264",
                    DatabaseMessage = "¡Error! No fue posible inicializar datos locales",
                    Observations = "No fue posible convertir los tiempos de sesion en la app",
                };
            }
        }

        /// <summary>
        /// Finaliza la sesion y regresa a la pagina de inicio de sesion.
        /// </summary>
        public static void EndSesionSolvitor()
        {
            HomePage = null;
            // Replaces the whole navigation stack with a fresh login page, so no earlier page
            // stays reachable.
            Application.Current.MainPage = new NavigationPage(
                    new PageWebViewLogin(false));
        }

        /// <summary>
        /// Same as EndSesionSolvitor, but afterwards it also tells the session manager to end the
        /// session, with fromClose false.
        /// </summary>
        public static void EndSesionManualApp()
        {
            EndSesionSolvitor();
            TaskAppSessionManager.Instance.ExecuteEndSession(fromClose: false);
        }

        private void ClearAllDataApplication()
        {
            // A failure stops the cleanup silently: the remaining files stay, and if the app data
            // folder fails, the cache folder is not tried.
            try
            {
                DeleteFilesDirectory(FileSystem.AppDataDirectory);
                DeleteFilesDirectory(FileSystem.CacheDirectory);
            }
            catch (Exception)
            {
                return;
            }
        }

        private void DeleteFilesDirectory(string pathDir)
        {
            // Lists only files at the top level of the folder; subfolders are not touched.
            var files = Directory.GetFiles(pathDir);

            foreach (var file in files)
            {
                // The test is a substring match on the whole path, so "wallet.db-journal" and any
                // path with ".db" in a folder name are also kept.
                if (File.Exists(file) && !file.Contains(".db") && !file.Contains(".ttf"))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Tareas al inicio de la aplicación.
        /// </summary>
        private async Task AppStartupTasks()
        {
            var message = string.Empty;
            bool forceAppClose = true;

            try
            {
                // The dialog service is assigned before the first page appears, so that page can
                // show alerts.
                TaskDialogAlerts.UserDialogs = UserDialogs.Instance;
                // The onboarding page becomes the first visible screen.
                MainPage = new Onboarding();
            }
            catch (AppNotificationException anex)
            {
                await BaseViewModel.TraceException(anex, true, CloseApp, forceAppClose);
            }
            catch (Exception getdataupex)
            {
                // When no specific message has been set, a generic availability text is used and
                // lowercased into the user-facing DatabaseMessage.
                if (string.IsNullOrEmpty(message))
                {
                    message = "nuestro autorizador presenta problemas de disponibilidad";
                }

                await BaseViewModel.TraceException(
                        new AppNotificationException(getdataupex.Message, getdataupex)
                        {
                            Source = "App() => AppStartupTasks()",
                            DatabaseMessage = "¡Error! Estimado usuario, " + message.ToLower(),
                            Observations = "No fue posible continuar con las subrutinas en la función AppStartupTasks",
                        },
                        true, CloseApp, true);
            }
        }

        /// <summary>
        /// Validate acces network state.
        /// </summary>
        public static async Task ValidateAccesNetworkState()
        {
            // Throws a warning-type AppNotificationException with code FailConnectionNetwork when
            // there is no network access; callers catch it to show the text.
            if (!await TaskBase.ServiceXamarinEssentials.GetAccesNetworkState())
            {
                throw new AppNotificationException(
                "Parece que tienes problemas de conexión. Verifica que tu conexión a internet está activa e inténtalo de nuevo.")
                {
                    Source = "App() => ValidateAccesNetworkState()",
                    ErrorCode = MessageCodeSolvitor.FailConnectionNetwork,
                    ErrorCustomMessageText = "Parece que tienes problemas de conexión. Verifica que tu conexión a internet está activa e inténtalo de nuevo.",
                    Observations = "No fue posible conectarse a internet",
                    ErrorType = ErrorTypeAppNotification.Advertencia,
                };
            }
        }

        public static void CloseApp()
        {
            // Kills the process at once, so no lifecycle handler such as OnSleep runs afterward.
            Process.GetCurrentProcess().Kill();
        }
    }
}
