/*
 * Prepares the opening carousel and then drives the startup synchronization before handing over to
 * the login page. The constructor reads the onboarding configuration and carousel items from
 * App.BDSQLite and falls back to an image in an embedded JSON resource. It moves ValueProgress
 * through 0, 20 and 50 and records the start time. LoadOnboarding then runs Synchronization in the
 * background, which checks the network, the app version and an upgrade flag before syncing owner
 * tables. NextNavigation runs only after a successful sync; it waits out what is left of the
 * configured duration, measured from the constructor's start time, then replaces the main page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using BilleteraMovil.ViewModels;

using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;

using Newtonsoft.Json.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;
using BilleteraMovil.Views._1_Login.ModuloSeguridadSolvitor;

namespace BilleteraMovil.ViewModels.Onboarding
{
    public class OnboardingViewModel : BaseViewModel
    {
        #region Private Variables
        private ObservableCollection<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding> _carouselViews;
        private ConfigurationOnboarding _configurationOnboarding;
        private int _valueProgress;
        #endregion

        #region Public Properties
        public ObservableCollection<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding> CarouselViews
        {
            get => _carouselViews;
            set
            {
                _carouselViews = value;
                OnPropertyChanged(nameof(CarouselViews));
            }
        }
        public ConfigurationOnboarding ConfigurationOnboarding
        {
            get => _configurationOnboarding;
            set
            {
                _configurationOnboarding = value;
                OnPropertyChanged(nameof(ConfigurationOnboarding));
            }
        }
        public int ValueProgress
        {
            get => _valueProgress;
            set
            {
                _valueProgress = value;
                OnPropertyChanged(nameof(ValueProgress));
            }
        }
        private string fileImageOnboarding { get; set; }
        private DateTime timeInitOnboarding { get; set; }
        #endregion
        public OnboardingViewModel()
        {
            try
            {
                // Embedded resource name read later by DefaultData; it must match the resource's
                // manifest name exactly or the stream comes back null.
                fileImageOnboarding = $"{Assembly.GetExecutingAssembly().GetName().Name}.Helpers.Styles.DefaultImageOnboarding.json";
                ConfigurationOnboarding = new ConfigurationOnboarding();
                ValueProgress = 0;

                // The configuration has to be loaded first, because GetOnboardingItems and
                // DefaultData set AspectImage on it; loading it afterwards would overwrite that
                // setting.
                GetConfigurationOnboarding();
                var isOnboardingObjects = GetOnboardingItems();
                ValueProgress = 20;

                // The embedded default image is used only when the stored items hold no image.
                if (!isOnboardingObjects)
                {
                    DefaultData();
                }
                ValueProgress = 50;
                // Start of the onboarding display; NextNavigation subtracts this from the current
                // time to work out how much longer to wait.
                timeInitOnboarding = DateTime.Now;
            }
            catch (Exception ex)
            {
                var message = "nuestro autorizador presenta problemas de disponibilidad";

                var AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = "OnboardingViewModel() => OnboardingViewModel()",
                    DatabaseMessage = string.Concat("¡Error! Estimado usuario, ", message.ToLower()),
                    Observations = "No fue posible inicializar la aplicación, error en banner de apertura."
                };

                // The failure is reported on the main thread, with App.CloseApp passed as the
                // action to run.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(AppException, true, () => App.CloseApp());
                });
            }
        }
        /// <summary>
        /// Task.Run gets a plain action that starts Synchronization and attaches a continuation, so
        /// the await returns once they are started, not when synchronization ends. This catch only
        /// covers failures while starting; Synchronization handles its own errors and returns
        /// false.
        /// </summary>
        public async Task LoadOnboarding()
        {
            try
            {
                await Task.Run(() =>
                {
                    Synchronization()
                    .ContinueWith(x =>
                    {
                        // Navigation happens only on a true result; on false nothing more is done
                        // here, because the failing path has already queued its error report.
                        if (x.Result)
                        {
                            // NextNavigation replaces Application.Current.MainPage, so it is sent
                            // to the main thread from this background continuation.
                            Device.BeginInvokeOnMainThread(async () => await NextNavigation());
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                var AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = "OnboardingViewModel() => OnboardingViewModel()",
                    ErrorCode = MessageCodeSolvitor.OurServiceHaveIssue,
                    Observations = "No fue posible inicializar la aplicación, error en banner de apertura.",
                    ErrorType = ErrorTypeAppNotification.PopupAlert
                };

                await ManageTraceException(new ParamsTraceErrorApp
                {
                    AppNotificationException = AppException,
                    ClosePageAction = () => App.CloseApp()
                });
            }
        }
        #region Private Methods
        /// <summary>
        /// Maps the stored rows for the onboarding page control into ConfigurationOnboarding and
        /// keeps the first one. With no rows the instance made in the constructor stays; on any
        /// exception a fresh default instance replaces it.
        /// </summary>
        private void GetConfigurationOnboarding()
        {
            try
            {
                var idWalletOnboarding = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.PageOnboarding.ToString());
                var objectsOnboarding = App.BDSQLite.SelectOwnersObjectsControlsProperties(idWalletOnboarding);

                if (objectsOnboarding != null && objectsOnboarding.Any())
                {
                    var itemValues = TaskGeneralData.CreateModelWithObjectsControlsProperties<ConfigurationOnboarding>(objectsOnboarding).ToList();
                    if (itemValues.Count > 0)
                    {
                        ConfigurationOnboarding = itemValues.FirstOrDefault();
                    }
                }
            }
            catch (Exception)
            {
                ConfigurationOnboarding = new ConfigurationOnboarding();
            }
        }
        /// <summary>
        /// Returns true only when at least one stored item has an image. Any exception is swallowed
        /// and gives false, which sends the constructor to DefaultData.
        /// </summary>
        private bool GetOnboardingItems()
        {
            var isOnboarding = false;

            try
            {
                var idWalletOnboarding = App.BDSQLite.SelectWalletIdByControlNameProperty(NameObjectInBD.Onboarding.ToString());
                var objectsOnboarding = App.BDSQLite.SelectOwnersObjectsControlsProperties(idWalletOnboarding);

                if (objectsOnboarding != null && objectsOnboarding.Any())
                {
                    List<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding> itemValues = TaskGeneralData.CreateModelWithObjectsControlsProperties<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding>(objectsOnboarding).ToList();

                    // If even one item has an image, every item is shown, including those with a
                    // null ImageDescription, ordered by Id.
                    if (itemValues.Find(x => x.ImageDescription != null) != null)
                    {
                        CarouselViews = new ObservableCollection<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding>(itemValues.OrderBy(s => s.Id).ToList());
                        isOnboarding = true;
                        // Stored images are stretched to fill, while the embedded default uses
                        // AspectFit.
                        ConfigurationOnboarding.AspectImage = Aspect.Fill;
                    }
                }
            }
            catch (Exception) { }

            return isOnboarding;
        }
        /// <summary>
        /// Returns true only when every check passes and the owner table sync reports success.
        /// Errors are not rethrown; they are queued for reporting on the main thread and false is
        /// returned.
        /// </summary>
        private async Task<bool> Synchronization()
        {
            var message = string.Empty;
            var displayAlert = true;
            var resultSync = false;

            try
            {
                await App.ValidateAccesNetworkState();

                #region Validar versión

                var checkAppVersion = await UtilitiesCoreWallet.CheckAppVersion();

                // An outdated app throws an AppNotificationException with its own title and text,
                // which the first catch below reports before closing the app.
                if (!checkAppVersion)
                {
                    message = "Ya está disponible la nueva versión de la Billetera Solvitor. Por favor dirígete a la tienda para actualizarla.";
                    throw new AppNotificationException(message)
                    {
                        Source = "App() => AppStartupTasks()",
                        ExceptionTitle = "Nueva versión disponible",
                        DatabaseMessage = "Ya está disponible la nueva versión de la Billetera Solvitor. Por favor dirígete a la tienda para actualizarla.",
                        Observations = "Una nueva versión de la app, Biiletera Móvil, está disponible y es necesaria para continuar."
                    };
                }
                #endregion
                #region Validar si es una actualización de versión.

                // The key includes the current version, so the first launch of each new version
                // finds no flag and clears the local store. Both flags are written only when
                // RemoveDbLocal returns true, so a failed removal is tried again on the next
                // launch.
                if (!Preferences.Get("UpgradeDBSQLite_V.3.0.0", false) || !Preferences.Get("AppVersion_V" + VersionTracking.CurrentVersion, false))
                {
                    if (App.BDSQLite.RemoveDbLocal())
                    {
                        Preferences.Set("UpgradeDBSQLite_V.3.0.0", true);
                        Preferences.Set("AppVersion_V" + VersionTracking.CurrentVersion, true);
                        App.FullSynchronizationData = true;
                    }
                }
                #endregion
                ValueProgress = 80;
                // A false result leaves resultSync false; SynchronizationOwnerTables has already
                // queued its own error report.
                if (await SynchronizationOwnerTables())
                {
                    resultSync = true;
                }
            }
            catch (AppNotificationException appNotification)
            {
                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(appNotification, true, () => App.CloseApp(), displayAlert));
            }
            catch (Exception ex)
            {
                // message is set only just before the AppNotificationException thrown above, which
                // the first catch handles, so this branch in practice falls back to the generic
                // availability text.
                if (string.IsNullOrEmpty(message))
                    message = "nuestro autorizador presenta problemas de disponibilidad";


                var AppException = new AppNotificationException(message, ex)
                {
                    Source = "OnboardingViewModel() => Synchronization()",
                    DatabaseMessage = string.Concat("¡Error! Estimado usuario, ", message.ToLower()),
                    Observations = "No fue posible continuar con la sincronización de datos."
                };

                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(AppException, true, () => App.CloseApp(), displayAlert, null, false, false));
            }

            return resultSync;

        }

        /// <summary>
        /// Passes on the result of ManageSynchronizationOwnerTables. On an AppNotificationException
        /// it keeps the exception but overwrites its Source and DatabaseMessage; on other
        /// exceptions it wraps them. Either way it queues a report that closes the app and returns
        /// false.
        /// </summary>
        public async Task<bool> SynchronizationOwnerTables()
        {
            try
            {
                return await UtilitiesCoreWallet.ManageSynchronizationOwnerTables();
            }
            catch (AppNotificationException appNotification)
            {

                appNotification.Source = "App() => UtilitiesCoreWallet.SynchronizationOwnerTables()";
                appNotification.DatabaseMessage = "¡Error! No fue posible sincronizar los datos del servidor. Inténtalo nuevamente.";

                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(appNotification, true, () => App.CloseApp()));
                return false;
            }
            catch (Exception ex)
            {
                var AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = "App() => UtilitiesCoreWallet.SynchronizationOwnerTables()",
                    DatabaseMessage = "¡Error! No fue posible sincronizar los datos del servidor. Inténtalo nuevamente.",
                    Observations = "No fue posible continuar con las subrutinas en la función AppStartupTasks"
                };

                Device.BeginInvokeOnMainThread(async () =>
                    await TraceException(AppException, true, () => App.CloseApp()));
                return false;
            }
        }

        /// <summary>
        /// Método que navega a la primera página de la app
        /// </summary>
        private async Task NextNavigation()
        {
            // Elapsed time is in seconds and DurationTime is treated as seconds (it is multiplied
            // by 1000 for the delay). Example: DurationTime 5 and 3.7 s elapsed truncates to 3,
            // giving a 2000 ms wait. Past 5 s there is no wait.
            ValueProgress = 95;
            var timeProcessed = (DateTime.Now - timeInitOnboarding).TotalSeconds;

            if (timeProcessed <= ConfigurationOnboarding.DurationTime)
            {
                await Task.Delay((ConfigurationOnboarding.DurationTime - (int)timeProcessed) * 1000);
            }
            ValueProgress = 100;
            // Setting a new MainPage drops the onboarding page, so back navigation cannot return
            // to it.
            Application.Current.MainPage = new NavigationPage(new PageWebViewLogin(false));
        }
        /// <summary>
        /// Starts from an empty carousel and reads the embedded JSON's Image property. A missing
        /// resource, an empty value or any exception leaves the carousel empty, since errors are
        /// swallowed.
        /// </summary>
        private void DefaultData()
        {
            try
            {
                CarouselViews = new ObservableCollection<Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding>();
                var streamOnboarding = Assembly.GetExecutingAssembly()
                                 .GetManifestResourceStream(fileImageOnboarding);

                if (streamOnboarding != null)
                {
                    string base64 = string.Empty;

                    using (var reader = new System.IO.StreamReader(streamOnboarding))
                    {
                        dynamic json = JObject.Parse(reader.ReadToEnd());
                        base64 = json.Image;
                    }

                    if (!string.IsNullOrEmpty(base64))
                    {
                        createItemOnboarding(base64);
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds the single default item by turning the string into bytes with StringToByteArray
        /// and then into an image source. A conversion error is swallowed, so no item is added and
        /// AspectImage stays unchanged.
        /// </summary>
        private void createItemOnboarding(string imageB64)
        {
            try
            {
                Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding item = null;
                item = new Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls.Onboarding()
                {
                    ImageDescription = TaskGeneralData.ConvertByteArrayToImageSource(TaskGeneralData.StringToByteArray(imageB64))
                };
                CarouselViews.Add(item);
                ConfigurationOnboarding.AspectImage = Aspect.AspectFit;
            }
            catch (Exception) { }
        }
        #endregion
    }
}
