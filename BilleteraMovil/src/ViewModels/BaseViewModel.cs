/*
 * Shared base logic for the wallet's view models. It refreshes and caches the accounts linked to a
 * product, turns option records into home-screen items and navigation pages, and runs a six-digit
 * OTP popup against a freshly generated token. Errors go through one pipeline: the loading popup
 * is closed, a user-facing text is resolved from the notification table in SQLite (falling back to
 * a generic message), the exception is stamped with device and user context, and it is sent to the
 * App Center logger. The result is shown as an alert, an error page or a toast. Most helpers are
 * static and keep their state in shared caches such as CachedData and UtilitiesCachedData, so call
 * order matters: refresh before reading cached accounts, and set EnteredPin before reading
 * EnteredPinText.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.DependencyServices;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.UserControls;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Resources.Img;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Diagnostics;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Microsoft.AppCenter;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System.Net;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Font;
using System.Linq;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Services.WebServices;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Helpers;
using Telnotor.AppMovil.CoreWallet.Controls.CustomControls.CustomPin;
using Device = Xamarin.Forms.Device;
using TableDevice = Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.Device;

namespace BilleteraMovil.ViewModels
{
    /// <summary>
    /// Inherits change notification from NotifyChangeInProperty; static members here are called
    /// from other view models as well as from subclasses.
    /// </summary>
    public class BaseViewModel : NotifyChangeInProperty
    {
        #region Nuevo Pin
        /// <summary>
        /// Wired by CallPopupOtp as the popup's ErrorCommand, so a wrong OTP only raises a failure
        /// toast and leaves the popup open.
        /// </summary>
        public ICommand ErrorCommandPin { get; set; } = new Command(() =>
        { ShowMessageInApp("El Token de verificación ingresado no coincide con el OTP enviado.", TypesMessage.Failed, "Error"); });
        #endregion

        #region members for PIN
        /// <summary>
        /// Pin que se usa para transacciones,
        /// la presencia del pin depende de la configuración que exista en SQLite
        /// </summary>
        private IList<char> _enteredPin;

        /// <summary>
        /// Pin que se ingresa en la view
        /// </summary>
        public IList<char> EnteredPin
        {
            // Null until the view assigns a value; EnteredPinText depends on this being set.
            get { return _enteredPin; }
            // Only EnteredPin is announced here; EnteredPinText has no setter and is rebuilt from
            // this list on every read.
            set { _enteredPin = value; OnPropertyChanged(nameof(EnteredPin)); }
        }

        /// <summary>
        /// Procesa el PIN que ingresa el cliente para los servicios
        /// </summary>
        public ICommand SuccesCommandPinOtp { get; set; }

        /// <summary>
        /// Representa el pin ingresado en forma de texto.,
        ///que se pasa a el objeto de pago
        /// </summary>
        public string EnteredPinText
        {
            get
            {
                // Concatenates the characters in order, so ['1','2','3'] reads as "123".
                return GetEnteredPinText();
            }
        }
        #endregion

        /// <summary>
        /// Refreshes first so that the general product cache read on the next line holds the latest
        /// response, unless the refresh was skipped or failed.
        /// </summary>
        public async Task<List<AppAccountType>> GetAccountAssociatedExternal(string productName, int productId)
        {
            await ActionEvent_RefreshAccountXProduct(productName, productId);

            return UtilitiesCachedData.GetAccountsAssociatedToUserProduct();
        }

        /// <summary>
        /// Same flow as GetAccountAssociatedExternal, but reads the separate credit cache, which
        /// the refresh fills only when productId is 4.
        /// </summary>
        public async Task<List<AppAccountType>> GetAccountAssociatedExternalCredit(string productName, int productId)
        {
            await ActionEvent_RefreshAccountXProduct(productName, productId);

            return UtilitiesCachedData.GetAccountsAssociatedToUserProductCredit();
        }



        /// <summary>
        /// Caches a non-empty list. The optional command runs only when SQLite also holds account
        /// types for CachedData.OptionSelected, and it receives both lists together.
        /// </summary>
        protected void SaveAccountsAssociated(List<AppAccountType> listAccountServices, ICommand actionAfterRefreshProducts = null)
        {
            // A null or empty response leaves the previously cached accounts untouched rather than
            // clearing them.
            if (listAccountServices?.Count > 0)
            {
                UtilitiesCachedData.SaveAccountsAssociatedToUserProduct(listAccountServices);
                // Reads the account types configured for the current option, so the command can
                // match service accounts against them.
                var accountTypeInBd = App.BDSQLite.SelectAccountTypeByProduct(CachedData.OptionSelected)?.ToList();
                if (accountTypeInBd != null && accountTypeInBd.Count > 0 && actionAfterRefreshProducts != null)
                {
                    actionAfterRefreshProducts.Execute(new ListsAccountTypeResponse { ListAccountServices = listAccountServices, AccountsTypesInBD = accountTypeInBd });
                }
            }
        }

        /// <summary>
        /// Shows a loading popup, fetches the accounts linked to productId, and stores them in the
        /// credit cache (product 4) or the general cache. Faults are turned into user messages
        /// instead of being thrown to the caller.
        /// </summary>
        protected async Task ActionEvent_RefreshAccountXProduct(string productName, int productId)
        {
            try
            {
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                // With no option selected (0), nothing is fetched and only the loading popup is
                // closed.
                if (CachedData.OptionSelected != 0)
                {
                    Task<List<AppAccountType>> responseTaskAccountAssociated = UtilitiesCoreWallet.GetAccountsAssociatedToUserProduct(productId);
                    // A null task is treated as "nothing to load" and the method returns at once.
                    if (responseTaskAccountAssociated == null)
                    {
                        return;
                    }

                    // WhenAny on the single task waits for it to finish without rethrowing its
                    // fault, so the status can be inspected on the next line.
                    await Task.WhenAny(responseTaskAccountAssociated);
                    // Only a faulted task goes to the error path. A canceled task falls to the
                    // else branch, where the await throws TaskCanceledException and the general
                    // catch below handles it.
                    if (responseTaskAccountAssociated.Status == TaskStatus.Faulted && responseTaskAccountAssociated.Exception != null)
                    {
                        await ShowErrorGetAccountsAssociatedToUser(responseTaskAccountAssociated, productName);
                    }
                    else
                    {
                        // The task has already completed, so this await only unwraps the result.
                        var responseAccountsAssociated = await responseTaskAccountAssociated;
                        // The credit product (4) has a cache of its own, the one
                        // GetAccountAssociatedExternalCredit reads.
                        if (responseAccountsAssociated != null && productId == 4)
                        {
                            UtilitiesCachedData.SaveAccountsAssociatedToUserProductCredit(responseAccountsAssociated);
                        }
                        else if (responseAccountsAssociated != null)
                        {
                            // No command is passed, so this call only updates the general cache.
                            SaveAccountsAssociated(responseAccountsAssociated);
                        }
                    }

                    // Closes the loading popup on the success path; the error path has already
                    // closed it inside ShowErrorGetAccountsAssociatedToUser.
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    return;
                }
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
            catch (AppNotificationException appex)
            {
                // Exceptions already shaped for the app are handled by their own HandleException.
                appex.HandleException();
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped with a fixed source label. Its user text is the
                // inner exception's message when that is non-empty, otherwise the generic
                // service-problem text.
                new AppNotificationException(ex.Message, ex, "VMPageDebitAccountsByProduct() => ActionEvent_RefreshAccountXProduct();",
                      !string.IsNullOrEmpty(ex.InnerException?.Message) ? ex.InnerException?.Message :
                      "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.").HandleException();
            }
        }

        /// <summary>
        /// Closes the loading popup and pops the current page before any message appears.
        /// Afterwards, on the UI thread, it maps known server texts to friendlier Spanish messages
        /// and shows the result as a failure toast.
        /// </summary>
        protected async Task ShowErrorGetAccountsAssociatedToUser(Task<List<AppAccountType>> responseTaskAccountAssociated, string productName)
        {
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

            // Leaves the page that asked for the accounts, so the user is not left on a screen
            // with no data.
            await Application.Current.MainPage.Navigation.PopAsync();
            // Toasts are UI work, so the mapping and display are posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                string errorMessage = string.Empty;
                // A server-incident fault shows the generic service-problem toast here,
                // independent of the mapping that follows.
                if (responseTaskAccountAssociated?.Exception != null && responseTaskAccountAssociated.Exception.Message.Contains("Incidencias con el servidor"))
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", TypesMessage.Failed);
                }


                // Extracts the error text from the faulted task; the checks below rewrite it in
                // order, and the first match wins.
                errorMessage = responseTaskAccountAssociated.ShowErrorTaskResponseSms();
                // Authorization-denied texts and raw null-reference messages are hidden behind the
                // generic service-problem text.
                if (!string.IsNullOrEmpty(errorMessage) && (errorMessage?.Contains("Solicitud denegada. Acceso no autorizado") == true || errorMessage?.Contains("Object reference not set to an instance of an object") == true))
                {
                    errorMessage = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                }
                else if (!string.IsNullOrEmpty(errorMessage) && errorMessage.Contains("Producto no activo"))
                {
                    // An inactive-product error names the product the user selected through
                    // productName.
                    errorMessage = @$"Transacción declinada: Aún no tienes activo el producto {productName}. Puedes contactar a nuestro equipo de atención al cliente comunicándote al 5550100 para activar tu producto.";
                }
                else if (!string.IsNullOrEmpty(errorMessage) && errorMessage.Contains("No se encontraron registros en la consulta especificada: GetInstitutionIdByProduct"))
                {
                    errorMessage = "No se encontraron cuentas asociadas al producto seleccionado.";
                }

                // Always shows a toast with the final message, whether or not a rewrite matched.
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", errorMessage, TypesMessage.Failed);
            });
        }

        /// <summary>
        /// Closes the current modal page.
        /// </summary>
        public ICommand BackCommand { get; set; } = new Command(async () => { await AppNavigationPage.CloseModalAsync(); });


        /// <summary>
        /// Pops the current page from the navigation stack instead of closing a modal.
        /// </summary>
        public ICommand BackPushCommand { get; set; } = new Command(async () => { await AppNavigationPage.PopPageAsync(); });

        /// <summary>
        /// Se muestra la encuesta dependiendo una opcion
        /// </summary>
        public static async Task ShowSurveyForOption(bool returnToPreviousViewFromWebView = false)
        {
            // The callers set the new main page first (AppNavigationPage.SetMainPage posts it to
            // the main thread, and a new PageShell clears the option's survey): the survey is read
            // now and goes over that page once it is in place.
            string surveyNavigationView = CachedData.OptionSurveyNavigationView;
            await Task.Yield();
            // An empty survey view means the option has no survey, so nothing is shown.
            if (!string.IsNullOrEmpty(surveyNavigationView))
            {
                // Passes isPagePopUp as true. Both flags only reach WalletNavigationServices when
                // the survey view carries an "=" parameter.
                NavegationViewPageOption navegationViewPageOption = GetPageFromNavegationView(surveyNavigationView,
                    returnToPreviousViewFromWebView, true);
                await Application.Current.MainPage.Navigation.PushModalAsync(
                   navegationViewPageOption.Page, true);

            }
        }

        /// <summary>
        /// Keeps the accounts whose Balance is neither null nor the exact string "$0". If none
        /// remain, a toast names the product, and the empty list is still returned.
        /// </summary>
        public static List<SelectAccountTypeByProductWithBalance> GetAccountsWithBalance(List<SelectAccountTypeByProductWithBalance> accountsWithBalance, string productName)
        {
            // The comparison is by string, so "$0" and null are dropped while a value such as
            // "$0.00" is kept.
            accountsWithBalance = accountsWithBalance.Where(p => p.Balance != "$0" && p.Balance != null).ToList();
            if (accountsWithBalance.Count == 0)
            {
                ShowMessageInApp("No se encontraron cuentas con saldo del producto relacionado, " + productName);
            }
            return accountsWithBalance;
        }

        /// <summary>
        /// Resolves a navigation string into a page. A "View=Value" form sends the part after "="
        /// as the page parameter; a plain view name is resolved with no parameter.
        /// </summary>
        public static NavegationViewPageOption GetPageFromNavegationView(string navigationView,
           bool returnToPreviousViewFromWebView = false, bool isPagePopUp = false)
        {
            if (navigationView.Contains("="))
            {
                // Only the text between the first and second "=" becomes the parameter; for
                // "a=b=c" the view is "a", the parameter is "b", and "c" is dropped.
                string parameter = navigationView.Split("=")[1];
                navigationView = navigationView.Split("=")[0];

                return new NavegationViewPageOption
                {
                    Page = WalletNavigation.WalletNavigationServices(navigationView, parameter,
                     returnToPreviousViewFromWebView, isPagePopUp),
                    NavegationView = navigationView
                };
            }
            else
            {
                // Without a parameter the two flag arguments are ignored and false is always
                // passed for both.
                return new NavegationViewPageOption
                {
                    Page = WalletNavigation.WalletNavigationServices(navigationView, "", false, false),
                    NavegationView = navigationView
                };
            }
        }

        /// <summary>
        /// Breaks a multi-word label into one word per line while keeping "y" on the same line as
        /// the word before it. For example, "Pagos y Transferencias" becomes "Pagos
        /// y\nTransferencias", and "Recargas Celular" becomes "Recargas\nCelular".
        /// </summary>
        public static string Format_ItemHome(string descriptionItem)
        {
            StringBuilder sb = new StringBuilder();

            // Null, empty and one-word labels are returned unchanged.
            if (!string.IsNullOrEmpty(descriptionItem) && descriptionItem.Split(' ').Count() > 1)
            {
                string[] pharagraphSplit = descriptionItem.Split(' ');

                // Repeated spaces create empty entries, and each of those adds an extra line
                // break.
                for (int i = 0; i < pharagraphSplit.Count(); i++)
                {
                    if (i == 0)
                        sb.Append(pharagraphSplit[i]);
                    else if (pharagraphSplit[i] == "y")
                        sb.Append(" " + pharagraphSplit[i]);
                    else
                        sb.Append("\n" + pharagraphSplit[i]);
                }
            }
            else
                sb.Append(descriptionItem);

            return sb.ToString();
        }



        /// <summary>
        /// Maps an option record to a visible home item with its label formatted by
        /// Format_ItemHome, then resolves its icon. A null record yields null.
        /// </summary>
        public static Item Convert_ToItem(Telnotor.Net.Mobile.Wallet.Core.Entities.System.OptionsSection optionSection)
        {
            if (optionSection != null)
            {
                var item = new Item
                {
                    IsVisible = true,
                    Id = optionSection.Id,
                    Order = optionSection.Order,
                    NavigationView = optionSection.NavigationPageOfWallet,
                    ImageSource = optionSection.ImageSource,
                    TypeImageSource = (Item.TypeImageInBD)Enum.Parse(typeof(Item.TypeImageInBD), optionSection.TypeImageSource),
                    SelectedItemId = optionSection.SelectedItemId,
                    SelectedItemType = optionSection.SelectedItemType,
                    IsVisibleSeeMoreOptions = false,
                    IconColor = optionSection.IconColor,
                    IconSize = optionSection.IconSize,
                    Name = optionSection.Name,
                    NameShow = Format_ItemHome(optionSection.Label),
                    SurveyNavigationView = optionSection.SurveyNavigationView
                };

                // Must run after TypeImageSource is set, because the icon resolution switches on
                // it.
                SetImageType(ref item);
                return item;
            }
            return null;
        }

        /// <summary>
        /// For MaterialDesing items, ImageSource holds the name of a static field on
        /// MaterialDesignFontIcons, and reflection replaces it with that field's value; every other
        /// type keeps ImageSource as it is.
        /// </summary>
        public static void SetImageType(ref Item sectionElements)
        {
            // GetValue(null) reads a static field, so the stored name must match a public static
            // field exactly, including case.
            sectionElements.ImageSource = sectionElements.TypeImageSource switch
            {
                Item.TypeImageInBD.MaterialDesing => (string)typeof(MaterialDesignFontIcons).GetField(sectionElements.ImageSource).GetValue(null),
                _ => sectionElements.ImageSource,
            };
        }

        /// <summary>
        /// The same icon resolution as the Item overload, for callers that only hold the raw
        /// strings. The type string is parsed first, so it must be a valid TypeImageInBD name.
        /// </summary>
        public static void SetImageType(ref string ImageSource, string TypeImageSource)
        {
            // Enum.Parse throws on a name that is not in TypeImageInBD, and that exception is not
            // caught here.
            ImageSource = (Item.TypeImageInBD)Enum.Parse(typeof(Item.TypeImageInBD), TypeImageSource) switch
            {
                Item.TypeImageInBD.MaterialDesing => (string)typeof(MaterialDesignFontIcons).GetField(ImageSource).GetValue(null),
                _ => ImageSource,
            };
        }

        /// <summary>
        /// Wraps any exception as a CustomMessage error with the service-problem code and sends it
        /// through ManageTraceException as a popup page.
        /// </summary>
        public static async Task BuildExpetionGlobal(Exception ex, string source, Action closePageAction, string aditionalObservations = null)
        {
            // Observations always joins the message and the extra text with "|"; with no extra
            // text it ends in "|".
            AppNotificationException appNotificationException = new AppNotificationException(ex.Message, ex)
            {
                Source = source,
                Observations = ex.Message + "|" + aditionalObservations,
                ErrorType = ErrorTypeAppNotification.CustomMessage,
                ErrorCode = MessageCodeSolvitor.OurServiceHaveIssue
            };
            // IsPagePopUp is fixed to true, so the error is shown over the current page.
            await ManageTraceException(new ParamsTraceErrorApp
            {
                ClosePageAction = closePageAction,
                AppNotificationException = appNotificationException,
                IsPagePopUp = true
            });
        }

        #region Metodos para Trazabilidad de los log
        /// <summary>
        /// Manejador de trazabilidad de errores
        /// </summary>
        /// <param name="paramsTraceException">Parametros de trazabilidad de errores</param>
        public static async Task ManageTraceException(ParamsTraceErrorApp paramsTraceException)
        {
            // Closes any loading popup first, so the error UI is not hidden behind it.
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            // A failed HTTP call leaves its status code on the client; in that case the status
            // decides the message and the error type, and the error code set by the caller is
            // ignored.
            if (TelnotorHttpClient.StatusCode != null && !TelnotorHttpClient.IsSuccess)
            {
                // The status is stored as text, for example 404 becomes "404".
                paramsTraceException.AppNotificationException.StatusCode = ((int)TelnotorHttpClient.StatusCode).ToString();
                // Any 4xx status is treated as a denied transaction and only gets an alert; other
                // statuses such as "500" are logged as CustomMessage.
                paramsTraceException.AppNotificationException.ErrorType = paramsTraceException.AppNotificationException.StatusCode.StartsWith('4') ? ErrorTypeAppNotification.TransactionDenied : ErrorTypeAppNotification.CustomMessage;
                ManageMessageInBdTelnotor(paramsTraceException.AppNotificationException);
                // The status is cleared so a later unrelated error does not reuse it.
                TelnotorHttpClient.StatusCode = null;
            }
            else
            {
                // Without an HTTP failure, the message comes from the error code, or from the
                // service-problem code when none is set. ErrorType stays as the caller set it.
                if (paramsTraceException.AppNotificationException.ErrorCode != null)
                    paramsTraceException.AppNotificationException.DatabaseMessage = SelectMessageInBd(paramsTraceException.AppNotificationException.ErrorCode);
                else
                    paramsTraceException.AppNotificationException.DatabaseMessage = SelectMessageInBd(MessageCodeSolvitor.OurServiceHaveIssue);
            }

            // Only these two error types produce output; any other type ends here without an alert
            // or a log.
            switch (paramsTraceException.AppNotificationException.ErrorType)
            {
                case ErrorTypeAppNotification.TransactionDenied:
                    DisplayAlert(paramsTraceException.AppNotificationException.DatabaseMessage);
                    break;
                case ErrorTypeAppNotification.CustomMessage:
                    await RegisterTraceException(paramsTraceException);
                    break;
            }
        }
        /// <summary>
        /// Registro de trazabilidad de errores
        /// </summary>
        /// <param name="paramsTraceException">Parametros de trazabilidad de errores</param>
        private static async Task RegisterTraceException(ParamsTraceErrorApp paramsTraceException)
        {
            // Fills in version, install id, terminal id, user document and IP before logging, so
            // each logged error carries the same context as TraceException adds.
            var logger = EventLogManager.GetContext(EventLogManager.TypeEventLog.AppCenter);
            // The install id comes from App Center; when it has no value, an empty string is
            // stored.
            Guid? installId = await AppCenter.GetInstallIdAsync();
            List<TableDevice> devices = App.BDSQLite.GetTableInfo<TableDevice>();
            paramsTraceException.AppNotificationException.AppVersion = VersionTracking.CurrentVersion;
            paramsTraceException.AppNotificationException.UserDeviceID = !installId.HasValue ? string.Empty : installId.ToString();
            // The terminal id is the first stored device's Id left-padded to eight digits, for
            // example 42 becomes "00000042"; an empty table gives an empty string.
            paramsTraceException.AppNotificationException.TerminalID = devices != null && devices.Any() ? devices.FirstOrDefault()?.Id.ToString().PadLeft(8, '0') : string.Empty;
            paramsTraceException.AppNotificationException.DocumentNumber = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ? UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber : string.Empty;
            paramsTraceException.AppNotificationException.AcronymDocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ? UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType : string.Empty;
            // The IP address comes from the platform IDevice service through GetIpAddress.
            paramsTraceException.AppNotificationException.IPAddress = await GetIpAddress();
            // A custom text set by the caller is kept; otherwise the database message is used, or
            // the service-problem text when that is empty.
            if (string.IsNullOrEmpty(paramsTraceException.AppNotificationException.ErrorCustomMessageText))
                paramsTraceException.AppNotificationException.ErrorCustomMessageText = !string.IsNullOrEmpty(paramsTraceException.AppNotificationException.DatabaseMessage) ? paramsTraceException.AppNotificationException.DatabaseMessage
                : SelectMessageInBd(MessageCodeSolvitor.OurServiceHaveIssue);
            // LogAction receives the page actions, the close action, the error image and the
            // button color along with the exception; the trace and debug calls that follow log the
            // exception alone.
            logger.LogAction(new Log
            {
                SystemEvent = paramsTraceException.AppNotificationException,
                ActionsEvents = paramsTraceException.ActionsEvents,
                ClosePageAction = paramsTraceException.ClosePageAction,
                ImageSourceErrorPage = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_img_error.png", typeof(ImageResources).GetTypeInfo().Assembly),
                ButtonColor = "#e84b07",
                IsPagePopUp = paramsTraceException.IsPagePopUp
            });
            logger.LogTrace(paramsTraceException.AppNotificationException);
            logger.LogDebug(paramsTraceException.AppNotificationException);

        }

        /// <summary>
        /// Manejador de mensajes en la base de datos del telnotor
        /// </summary>
        /// <param name="appNotificationException">Parametros de trazabilidad de errores</param>
        private static void ManageMessageInBdTelnotor(AppNotificationException appNotificationException)
        {
            // The status code is read from the inner exception's message first, then from the
            // exception's own message; int.TryParse returns false for null, so a missing inner
            // exception falls through to the second attempt.
            if (int.TryParse(appNotificationException.InnerException?.Message, out int statusCodeNumber) || int.TryParse(appNotificationException.Message, out statusCodeNumber))
            {
                // Looks up the Spanish notification whose code is the numeric status, for example
                // "401".
                Notification responseNotificationMessage = App.BDSQLite.SelectNotificationMessage(statusCodeNumber.ToString(), TypeLanguage.Spanish);
                if (responseNotificationMessage != null && !string.IsNullOrEmpty(responseNotificationMessage.Text))
                {
                    appNotificationException.DatabaseMessage = responseNotificationMessage.Text;
                }
                else
                {
                    appNotificationException.DatabaseMessage = SelectMessageInBd(MessageCodeSolvitor.OurServiceHaveIssue);
                }
            }
            else
            {
                appNotificationException.DatabaseMessage = SelectMessageInBd(MessageCodeSolvitor.OurServiceHaveIssue);
            }
        }
        #endregion

        /// <summary>
        /// Looks up the Spanish notification for the enum's description. If there is none, the
        /// service-problem notification is used, and if that is also missing, a fixed Spanish text,
        /// so the result is never null.
        /// </summary>
        public static string SelectMessageInBd(Enum enumDescription)
        {
            Notification notification =
                App.BDSQLite.SelectNotificationMessage(enumDescription.GetDescription(), TypeLanguage.Spanish)
                ??
                App.BDSQLite.SelectNotificationMessage(MessageCodeSolvitor.OurServiceHaveIssue.GetDescription(), TypeLanguage.Spanish);

            return notification == null
                      ? "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias."
                      : notification.Text;
        }

        #region Manejadores de errores
        /// <summary>
        /// Manejador de trazabilidad de errores
        /// </summary>
        /// <param name="exception">Excepción</param>
        /// <param name="logTrace">Determina si se hara log a traves de este contexto</param>
        /// <param name="closePageAction">Accion que cierra el contexto donde nos encontramos, para redundancia</param>
        /// <param name="displayAlert">Indicador </param>
        /// <param name="actionsEvents">Acciones de mensaje</param>
        /// <param name="pagePopUp">Determina si se hara log a traves de este contexto</param>
        public static async Task TraceException(AppNotificationException exception, bool logTrace, Action closePageAction, bool displayAlert = true, List<Action> actionsEvents = null, bool pagePopUp = false, bool traceLogEvent = true)
        {
            // Closes the loading popup, fills in the exception's device and user context, and logs
            // it. On the main thread it then either hands a Log to LogAction or shows a plain
            // alert.
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            // With no database message, the exception's own message is what the user will see.
            if (string.IsNullOrEmpty(exception.DatabaseMessage))
                exception.DatabaseMessage = exception.Message;
            Guid? installId = await AppCenter.GetInstallIdAsync();
            List<TableDevice> devices = App.BDSQLite.GetTableInfo<TableDevice>();
            exception.AppVersion = VersionTracking.CurrentVersion;
            // A null status code becomes an empty string; an existing one is kept.
            exception.StatusCode = !string.IsNullOrEmpty(exception.StatusCode) ? exception.StatusCode : string.Empty;
            exception.UserDeviceID = installId.HasValue ? installId.ToString() : string.Empty;
            exception.TerminalID = devices != null && devices.Any() ? devices.FirstOrDefault()?.Id.ToString().PadLeft(8, '0') : string.Empty;
            exception.DocumentNumber = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ? UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber : string.Empty;
            exception.AcronymDocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ? UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType : string.Empty;
          
            exception.IPAddress = await GetIpAddress();
            // A list passed in by the caller is changed in place: the alert action below is
            // appended to it.
            if (actionsEvents == null)
            {
                actionsEvents = new List<Action>();
            }
            // The alert is queued as an action on the Log so it runs from the error page's
            // actions.
            if (displayAlert)
            {
                actionsEvents.Add(new Action(() => { DisplayAlert(exception.DatabaseMessage); }));
            }
            var logger = EventLogManager.GetContext(EventLogManager.TypeEventLog.AppCenter);
            // Trace logging is optional, and debug logging always happens.
            if (logTrace)
            {
                logger.LogTrace(exception);
            }
            logger.LogDebug(exception);
            // Building the Log and showing the alert are UI work, so they run on the main thread
            // after this method has returned.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                              
                Log log = new Log
                {
                    SystemEvent = exception,
                    ActionsEvents = actionsEvents,
                    ClosePageAction = closePageAction,
                    ImageSourceErrorPage = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_img_error.png", typeof(ImageResources).GetTypeInfo().Assembly),
                    ButtonColor = "#e84b07",
                    IsPagePopUp = pagePopUp
                };

                // Copies the title and the resolved message into the fields the error page reads.
                log.SystemEvent.ErrorCustomMessageTitle = exception.ExceptionTitle;
                log.SystemEvent.ErrorCustomMessageText = exception.DatabaseMessage;

                // LogAction is used only when event logging is on and a close action exists;
                // otherwise at most a plain alert is shown.
                if (traceLogEvent && closePageAction != null)
                {
                    logger.LogAction(log);
                }
                else
                {

                    if (displayAlert)
                    {
                        DisplayAlert(exception.DatabaseMessage);
                    }
                }
            });
        }

        /// <summary>
        /// Manejador de trazabilidad de errores que muestra el mensaje en una alerta o, con
        /// showMessageInApp, en una cinta (toast) de la App
        /// </summary>
        public static async Task TraceException(AppNotificationException exception, bool showMessageInApp = false, bool HideLoading = false, bool showAlertException = false)
        {
            // The close action is always null here, so the call always ends in the plain alert
            // path. The alert shows unless the toast was requested without showAlertException. For
            // example, (false, _, _, false) gives an alert only, (true, _, _, false) gives a toast
            // only, and (true, _, _, true) gives both.
            await TraceException(exception, true, null, !showMessageInApp || showAlertException);
            if (showMessageInApp)
            {
                // The toast uses the DatabaseMessage that the call above filled in when it was
                // empty.
                ShowMessageInApp(exception.DatabaseMessage);
            }
        }
        #endregion

        /// <summary>
        /// Pushes the dialog without awaiting it, so this returns before the dialog appears.
        /// Tapping the background closes it.
        /// </summary>
        public static void DisplayAlert(string message, bool transparentBackgroundColor = false)
        {
            PopupNavigation.Instance.PushAsync(new UserDialog(transparentBackgroundColor)
            {
                TextMessage = message,
                CloseWhenBackgroundIsClicked = true
            }, true);
        }

        #region Metodos de PIN y OTP

        /// <summary>
        /// Retorna el pin ingresado en forma de texto
        /// </summary>
        private string GetEnteredPinText()
        {
            string pinText = string.Empty;
            // Throws if EnteredPin is still null.
            EnteredPin.ToList().ForEach(s => { pinText = pinText + s.ToString(); });
            return pinText;
        }

        /// <summary>
        /// Metodo que llama al popup pin otp
        /// </summary>
        /// <param name="succesCommand"></param>
        protected async Task CallTokenOtp(ICommand succesCommand)
        {
            // The generated token's ToString is passed on; CallPopupOtp rejects an empty result.
            object response = await UtilitiesCoreWallet.GenerateTokenOTP(null, null, true);
            await CallPopupOtp(response.ToString(), succesCommand);
        }

        /// <summary>
        /// Metodo que llama al popup pin otp
        /// </summary>
        /// <param name="succesCommand"></param>
        protected async Task CallPopupOtp(string tokenOTP, ICommand succesCommand)
        {
            // An empty token means OTP generation failed, and an AppNotificationException is
            // thrown with the same Spanish text as message, inner exception and user message.
            if (!string.IsNullOrEmpty(tokenOTP))
            {
                // The loading popup is closed before the PIN popup is pushed so the two do not
                // stack.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                // The six-digit masked entry is checked by ValidatePinOtp against the token; a
                // mismatch goes to ErrorCommandPin, and the success command goes to succesCommand.
                await App.ServicePopupNavigation.PushAsync(new CustomPinPopup
                {
                    PinLength = 6,
                    SuccessCommand = succesCommand,
                    ErrorCommand = ErrorCommandPin,
                    Validator = (pin) => ValidatePinOtp(pin, tokenOTP),
                    IsMaskedPin = true,
                    TitlePin = "Ingresa el valor del OTP recibido",
                    BarPopupBackgroundColor = Color.FromHex("#FF6600"),
                    BarPopupTextColor = Color.White
                }, true);

            }
            else
            {
                throw new AppNotificationException("Se han presentado problemas con el servidor al generar el OTP de validación. Inténtelo nuevamente en unos minutos.",
                      new Exception("Se han presentado problemas con el servidor al generar el OTP de validación. Inténtelo nuevamente en unos minutos."),
                      $"{nameof(BaseViewModel)}() => {nameof(CallPopupOtp)}();", "Se han presentado problemas con el servidor al generar el OTP de validación. Inténtelo nuevamente en unos minutos.", "");
            }
        }

        /// <summary>
        /// Joins the entered characters, for example ['1','2','3','4','5','6'] gives "123456", and
        /// compares the result exactly with the token.
        /// </summary>
        private bool ValidatePinOtp(IList<char> pin, string tokenOTP)
        {
            string pinText = string.Empty;
            pin.ToList().ForEach(s => pinText += s.ToString());
            if (pinText == tokenOTP)
            {
                // On a match the popup is popped without awaiting, before true is returned to the
                // popup's validator.
                _ = App.ServicePopupNavigation.PopAsync();
                return true;
            }
            return false;
        }




        #endregion

        #region Metodo para Obtener el Id unico del Dispositivo, esto para todas las Plataformas
        /// <summary>
        /// Obtener identificador unico
        /// </summary>
        public static Task<string> UniqueIdentifier()
        {
            // DependencyService resolves the platform's IDevice implementation; its synchronous
            // result is wrapped in a completed task.
            return Task.FromResult(DependencyService.Get<IDevice>().GetIdentifier());
        }
        /// <summary>
        /// Obtiene la Direccion Ip de dispositivo
        /// </summary>
        public static Task<string> GetIpAddress()
        {
            // Same pattern as UniqueIdentifier: a synchronous platform call wrapped in an already
            // completed task.
            return Task.FromResult(DependencyService.Get<IDevice>().GetIPAddress());
        }
        #endregion
        #region Metodo para Mostrar textos en una InApp
        /// <summary>
        /// Metodo para mostrar un mensaje de texto en una cinta o toast en la App
        /// </summary>
        /// <param name="message">Mesnaje a mostrar</param>
        /// <param name="typesMessage">Tipo de mensaje (Error o Succes)</param>
        /// <param name="title">Titulo del mensaje , en caso de que sea vacio sera de tipo por defecto</param>
        public static void ShowMessageInApp(string message, Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TypesMessage typesMessage = TypesMessage.Failed, string title = "Error")
        {
            // Posted to the main thread so background code can call this safely; title and type
            // default to a failure toast titled "Error".
            Device.BeginInvokeOnMainThread(() =>
            {
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp(title, message, typesMessage);
            });
        }
        #endregion

        #region Construccion de Excepciones
        /// <summary>
        /// Construye una excepción
        /// </summary>
        public static AppNotificationException BuildAppExeption(string source, MessageCodeSolvitor messageCodeSolvitor,
      string observations, ErrorTypeAppNotification errorTypeAppNotification)
        {
            // Sets only the source, code, observations and type; no message or inner exception is
            // attached.
            return new AppNotificationException
            {
                Source = source,
                ErrorCode = messageCodeSolvitor,
                Observations = observations,
                ErrorType = errorTypeAppNotification
            };
        }
        #endregion
    }
}
