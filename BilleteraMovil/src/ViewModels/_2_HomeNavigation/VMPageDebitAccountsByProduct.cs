/*
 * Loads and shows the accounts tied to the product whose id is in CachedData.OptionSelected, and
 * runs the card-unblock flow for that product. The parameterless constructor calls
 * InitializePageDebitAccountsByProduct, which finds the product in SQLite, wires the commands and
 * starts GetAccountsAssociatedWithProduct. That load goes through
 * ExecuteListAccountAssociatedWithProduct and ListAccountAssociatedWithProduct. Those fill the
 * card fields with SetValueFieldsPage and then fill ListAccountXProduct from cached accounts or
 * from the service. Unblocking runs in this order: Action_UnblockCard requests an OTP, a keypad
 * page collects the code, the code is compared with TokenOTP, and UnblockCardWithToken calls the
 * service. AccountsReady is false while a load is running.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core.User;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.Views._2_HomeNavigation;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Device = Xamarin.Forms.Device;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using CoreWalletUtilities = Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using ProductExtension = BilleteraMovil.Helpers.Extension.ProductExtension;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    /// <summary>
    /// Has two construction paths: the parameterless constructor does the full load, while
    /// Instance() uses the string constructor, which only formats the last-update text.
    /// </summary>
    public class VMPageDebitAccountsByProduct : BaseViewModel
    {
        #region Attributes

        private string _productName;
        private string _cardNumber;
        private string _cardStatus;
        private bool _accountsReady;
        private string _CardStatusAction;
        private bool _isRefreshing;
        private bool _IsCardNumberVisible;
        private bool _IsBlocked;
        private string _lastUpdateAccountsAssociatedWithProduct;
        private string _OriginalCardNumber;
        private string _OfuscatedCardNumber;
        private AppAccountType _accountSelected;
        private string _CardExpiryDate;
        private ObservableCollection<AppAccountType> _listAccountXProduct;
        private UserProfile _UserProfileData;
        private string _TokenOTP;
        /// <summary>
        /// First space-separated token of the product info's AdditionalData. It selects the Control
        /// row in GetPropertiesTrxAdministrativas and is passed along when navigating to card
        /// management.
        /// </summary>
        private string responseCodeProductStatus;
        private bool _isButtonBlockCardVisible;
        /// <summary>
        /// Shared object returned by Instance(). Because it is built with the string constructor,
        /// its commands, product name and account list are not loaded by construction.
        /// </summary>
        static VMPageDebitAccountsByProduct _instance;
        #endregion

        #region Properties

        /// <summary>
        /// Set by GetPropertiesTrxAdministrativas from the LOCKCARD property of the Control row
        /// that matches the product's response code.
        /// </summary>
        public bool IsButtonBlockCardVisible
        {
            get { return _isButtonBlockCardVisible; }
            set
            {
                _isButtonBlockCardVisible = value;
                OnPropertyChanged(nameof(IsButtonBlockCardVisible));
            }
        }
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged(nameof(ProductName)); }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; OnPropertyChanged(nameof(CardNumber)); }
        }

        public string CardStatus
        {
            get { return _cardStatus; }
            set { _cardStatus = value; OnPropertyChanged(nameof(CardStatus)); }
        }

        /// <summary>
        /// Setting a non-null account also starts navigation to that account's movements through
        /// SeeAccountMovements. Setting null only raises the change notification.
        /// </summary>
        public AppAccountType AccountSelected
        {
            get { return _accountSelected; }
            set { _accountSelected = value; SeeAccountMovements(); OnPropertyChanged(nameof(AccountSelected)); }
        }

        public ObservableCollection<AppAccountType> ListAccountXProduct
        {
            get { return _listAccountXProduct; }
            set { _listAccountXProduct = value; OnPropertyChanged(nameof(ListAccountXProduct)); }
        }

        public bool AccountsReady
        {
            get { return _accountsReady; }
            set { _accountsReady = value; OnPropertyChanged(nameof(AccountsReady)); }
        }

        public string CardStatusAction
        {
            get { return _CardStatusAction; }
            set { _CardStatusAction = value; OnPropertyChanged(nameof(CardStatusAction)); }
        }

        public bool IsBlocked
        {
            get { return _IsBlocked; }
            set { _IsBlocked = value; OnPropertyChanged(nameof(IsBlocked)); }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged(nameof(IsRefreshing)); }
        }

        public bool IsCardNumberVisible
        {
            get { return _IsCardNumberVisible; }
            set { _IsCardNumberVisible = value; OnPropertyChanged(nameof(IsCardNumberVisible)); }
        }

        /// <summary>
        /// Full card number, copied from CardNumber in SetValueFieldsPage.
        /// </summary>
        public string OriginalCardNumber
        {
            get { return _OriginalCardNumber; }
            set { _OriginalCardNumber = value; OnPropertyChanged(nameof(OriginalCardNumber)); }
        }

        /// <summary>
        /// Masked card number: the first six characters, six asterisks, then the last four. For
        /// example, "4111111111111111" becomes "411111******1111".
        /// </summary>
        public string OfuscatedCardNumber
        {
            get { return _OfuscatedCardNumber; }
            set { _OfuscatedCardNumber = value; OnPropertyChanged(nameof(OfuscatedCardNumber)); }
        }

        /// <summary>
        /// Spanish ("es-ES") text built from CachedData.LastUpdateAccountsAssociatedWithProduct
        /// with the pattern "dddd, dd MMMM yyyy HH:mm:ss": weekday name, day, month name, year and
        /// 24-hour time.
        /// </summary>
        public string LastUpdateAccountsAssociatedWithProduct
        {
            get { return _lastUpdateAccountsAssociatedWithProduct; }
            set { _lastUpdateAccountsAssociatedWithProduct = value; OnPropertyChanged(nameof(LastUpdateAccountsAssociatedWithProduct)); }
        }

        public UserProfile UserProfileData
        {
            get { return _UserProfileData; }
            set { _UserProfileData = value; OnPropertyChanged(nameof(UserProfileData)); }
        }

        public string CardExpiryDate
        {
            get { return _CardExpiryDate; }
            set { _CardExpiryDate = value; OnPropertyChanged(nameof(CardExpiryDate)); }
        }

        /// <summary>
        /// Code returned by GenerateTokenOTP. It is compared with the code typed on the keypad and
        /// then sent with the unblock request.
        /// </summary>
        public string TokenOTP
        {
            get { return _TokenOTP; }
            set { _TokenOTP = value; OnPropertyChanged(nameof(TokenOTP)); }
        }

        #endregion

        #region Singleton
        /// <summary>
        /// Creates the shared object on the first call and returns the same object on every later
        /// call.
        /// </summary>
        internal static VMPageDebitAccountsByProduct Instance()
        {
            if (_instance == null)
            {
                _instance = new VMPageDebitAccountsByProduct("Param");
            }
            return _instance;
        }
        #endregion

        #region Comandos

        /// <summary>
        /// These commands are assigned only when InitializePageDebitAccountsByProduct finds the
        /// selected product; otherwise they stay null.
        /// </summary>
        public System.Windows.Input.ICommand OnClickButton_RefreshListAccountXProduct { get; set; }
        public System.Windows.Input.ICommand OnClickButton_UpdateListAccountXProduct { get; set; }
        public System.Windows.Input.ICommand ToggledCommand { get; set; }
        public System.Windows.Input.ICommand ManageCard_TappedCommand { get; set; }
        #endregion

        #region Constructor

        public VMPageDebitAccountsByProduct()
        {
            InitializePageDebitAccountsByProduct();
        }
        /// <summary>
        /// The argument is not used. This constructor only formats the cached last-update
        /// timestamp, and it skips that step when the cached value is null or empty.
        /// </summary>
        public VMPageDebitAccountsByProduct(string param)
        {
            if (!string.IsNullOrEmpty(CachedData.LastUpdateAccountsAssociatedWithProduct))
            {
                DateTime date = Convert.ToDateTime(CachedData.LastUpdateAccountsAssociatedWithProduct);
                LastUpdateAccountsAssociatedWithProduct = date.ToString("dddd, dd MMMM yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("es-ES"));
            }
        }
        #endregion

        #region Methods sending information to the service

        /// <summary>
        /// método encargado de inicializar la página de cuentas débito por producto.
        /// </summary>
        private void InitializePageDebitAccountsByProduct()
        {
            try
            {
                // Kept false until GetAccountsAssociatedWithProduct finishes, which sets it back
                // to true.
                AccountsReady = false;
                // Looks up the owner's product whose Id equals CachedData.OptionSelected. When
                // there is no match, the else branch throws AppNotificationException, which the
                // first catch reports.
                var productSelected = App.BDSQLite.SelectProductsFromAnOwner().Find((CoreWalletUtilities.Product p) => { return p.Id == CachedData.OptionSelected; });
                if (productSelected != null)
                {
                    ProductName = productSelected.Label;
                    // Sets IsRefreshing around the refresh call so the pull-to-refresh indicator
                    // and AccountsReady stay in step with it.
                    OnClickButton_RefreshListAccountXProduct = new Command(async () =>
                    {
                        IsRefreshing = true;
                        AccountsReady = false;
                        await ActionEvent_RefreshAccountXProduct(ProductName, productSelected.Id);
                        IsRefreshing = false;
                        AccountsReady = true;
                    });
                    OnClickButton_UpdateListAccountXProduct = new Command(async () =>
                    {
                        await ActionEvent_UpdateListAccountXProduct();
                    });
                    ManageCard_TappedCommand = new Command(async () => { await ManageCard_Tapped(); });
                    CachedData.ListAccountByProduct = string.Empty;
                    // The load starts without being awaited, so the constructor returns while the
                    // request is still in flight; AccountsReady becomes true when the load
                    // completes.
                    GetAccountsAssociatedWithProduct().ConfigureAwait(false);
                    UserProfileData = UtilitiesCachedData.GetAuthenticatedUserProfile();

                    if (!string.IsNullOrEmpty(CachedData.LastUpdateAccountsAssociatedWithProduct))
                    {
                        DateTime date = Convert.ToDateTime(CachedData.LastUpdateAccountsAssociatedWithProduct);
                        LastUpdateAccountsAssociatedWithProduct = date.ToString("dddd, dd MMMM yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("es-ES"));
                    }
                }
                else
                {
                    throw new AppNotificationException("Ha existido un error al consultar tu producto.");
                }
            }
            catch (AppNotificationException nex)
            {
                // Exceptions are reported through the main thread because TraceException shows UI.
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(nex));
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped with a context string and Spanish user messages
                // before it is reported.
                Device.BeginInvokeOnMainThread(async () =>
                    await BaseViewModel.TraceException(
                        new AppNotificationException(ex.Message, ex, "VMPageDebitAccountsByProduct() => GetAccountsAssociatedWithProduct();",
                        "¡Error! Han surgido fallas al intentar cargar los productos, por favor intente nuevamente.",
                        "Han surgido fallas al intentar cargar los productos, por favor intente nuevamente."))
                );
            }
        }

        /// <summary>
        /// Método encargado de la navegación a la página para gestionar tarjeta.
        /// </summary>
        private async Task ManageCard_Tapped()
        {
            MessagingCenter.Send<object>(this, "Clear_Selected_ItemAccount");
            // Passes responseCodeProductStatus, which stays null until SetValueFieldsPage has read
            // a product response.
            await AppNavigationPage.NavigateOnFlowAccountsOfProduct(AppNavigationPage.PageNavigateOnAccountsOfProduct.ManageCard, responseCodeProductStatus);
        }

        /// <summary>
        /// Método que realiza la actualización de los productos asociados a una cuenta en la consulta inicial y en la actualización manual.
        /// </summary>
        public async Task ActionEvent_UpdateListAccountXProduct(bool showLoading = true)
        {
            // Public entry point for reloading the list. Passing false for showLoading runs the
            // same load without the loading popup.
            AccountsReady = false;
            CachedData.ListAccountByProduct = string.Empty;
            await GetAccountsAssociatedWithProduct(showLoading);
        }

        /// <summary>
        /// Método que realiza la consulta de productos asociados a una cuenta en la consulta inicial y en la actualización manual.
        /// </summary>
        private async Task GetAccountsAssociatedWithProduct(bool showLoading = true)
        {
            try
            {
                // Opening and closing the popup both depend on showLoading, so a popup is never
                // closed here without having been opened here.
                if (showLoading)
                {
                    await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                }
                // An OptionSelected of 0 skips the service call, but AccountsReady is still set to
                // true at the end.
                if (CachedData.OptionSelected != 0)
                {
                    await ExecuteListAccountAssociatedWithProduct();
                }
                if (showLoading)
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                }
                // CardStatus was just set by SetValueFieldsPage; an "INACTIVA" card gets an error
                // toast once loading ends.
                if (CardStatus?.Trim() == "INACTIVA")
                {
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "El producto no se encuentra activo.", TypesMessage.error);
                }
            }
            catch (AppNotificationException anex)
            {
                AppNotificationExceptionExtension.HandleException(anex);
            }
            catch (Exception ex)
            {
                AppNotificationException ans = new AppNotificationException(ex.Message, ex, "VMPageDebitAccountsByProduct() => GetAccountsAssociatedWithProduct();", !string.IsNullOrEmpty(ex.InnerException?.Message) ? ex.InnerException?.Message : "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", "");
                AppNotificationExceptionExtension.HandleException(ans);
            }
            // Placed after the catch blocks, so the page leaves the loading state whether the load
            // succeeded or failed.
            AccountsReady = true;
        }

        /// <summary>
        /// Método encargado de la llamada al servicio de listar los productos asociados a un usuario y que tengan asociado cuentas.
        /// </summary>
        private async Task ExecuteListAccountAssociatedWithProduct()
        {
            // The task is checked for null and for an existing fault before it is awaited. A fault
            // that happens later surfaces at the await and reaches the catch blocks in
            // GetAccountsAssociatedWithProduct.
            Task<Transaction> responseTaskGetUserProductInfo = UtilitiesCoreWallet.GetUserProductInfo(CachedData.OptionSelected);
            if (responseTaskGetUserProductInfo == null)
                return;

            if (responseTaskGetUserProductInfo.Status == TaskStatus.Faulted && responseTaskGetUserProductInfo.Exception != null)
            {
                TaskErrorResponse.ShowErrorTaskResponse(responseTaskGetUserProductInfo);
            }
            else
            {
                var oGetUserProductInfo = await responseTaskGetUserProductInfo;
                if (oGetUserProductInfo != null)
                {
                    await ListAccountAssociatedWithProduct(oGetUserProductInfo);
                }
            }
        }

        /// <summary>
        /// Este método se encarga de la creación de los items en la lista de cuentas.
        /// </summary>
        private async Task ListAccountAssociatedWithProduct(Transaction userProductInfo)
        {
            // Card fields are filled before any account lookup, so the card status and masked
            // number appear even when no accounts come back.
            SetValueFieldsPage(userProductInfo);

            // Cached accounts are used when there are any; an empty or null result falls through
            // to the service call.
            List<AppAccountType> listAccountServices = UtilitiesCachedData.GetAccountsAssociatedToUserProduct();

            if (listAccountServices?.Count > 0)
            {
                GetAccountTypeByProduct(listAccountServices);
            }
            else
            {
                Task<List<AppAccountType>> responseTaskAccountsAssociatedToUserProduct = UtilitiesCoreWallet.GetAccountsAssociatedToUserProduct(CachedData.OptionSelected);
                if (responseTaskAccountsAssociatedToUserProduct == null)
                    return;

                // Task.WhenAny waits for the task to complete without rethrowing its exception, so
                // Status can be checked before the result is awaited.
                await Task.WhenAny(responseTaskAccountsAssociatedToUserProduct);
                if (responseTaskAccountsAssociatedToUserProduct.Status == TaskStatus.Faulted && responseTaskAccountsAssociatedToUserProduct.Exception != null)
                {
                    await ShowErrorGetAccountsAssociatedToUser(responseTaskAccountsAssociatedToUserProduct, ProductName);
                }
                else
                {
                    listAccountServices = await responseTaskAccountsAssociatedToUserProduct;
                    if (listAccountServices != null)
                    {
                        // The callback receives the saved list together with the account types
                        // found in the database, and CreateItemsAccountProduct builds the page
                        // items from both.
                        SaveAccountsAssociated(listAccountServices, new Command<ListsAccountTypeResponse>((listAccount) =>
                        {
                            CreateItemsAccountProduct(listAccount.ListAccountServices, listAccount.AccountsTypesInBD);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Método que setea todos los datos correspondiente a BalanceAvailable antes de realizar el request
        /// </summary>
        /// <param name="userProductInfo">Transaccion que corresponde al objeto "Transaction" devuelto por el servicio UserProductInfo</param>
        private void SetValueFieldsPage(Transaction userProductInfo)
        {
            // AdditionalData is read by position: the text before the first space is the response
            // code, characters 3 to 32 are the status and characters 33 to 36 are the expiry. A
            // string shorter than 37 characters makes Substring throw ArgumentOutOfRangeException,
            // which the caller's generic catch handles.
            if (!string.IsNullOrEmpty(userProductInfo?.AdditionalData))
            {
                if (userProductInfo.AdditionalData.Split(' ').Length > 0)
                {
                    responseCodeProductStatus = userProductInfo.AdditionalData.Split(' ').GetValue(index: 0).ToString().TrimEnd();
                    GetPropertiesTrxAdministrativas(responseCodeProductStatus);
                }
                CardStatus = userProductInfo.AdditionalData.Substring(startIndex: 3, length: 30).ToUpper().TrimEnd();
                // Card number and expiry are also stored in the static App properties as well as
                // on this object.
                App.CardNumber = CardNumber = userProductInfo.Pan;
                App.CardExpiryDate = CardExpiryDate = userProductInfo.AdditionalData.Substring(startIndex: 33, length: 4).ToLower().Trim();
                OriginalCardNumber = string.Copy(CardNumber);
                OfuscatedCardNumber = CardNumber.Substring(0, 6) + "******" + TasksGeneral.GetLastCharacters(string.Copy(CardNumber), 4);
                // Runs after CardStatus is set so the action label and the broadcast reflect the
                // new status.
                EvaluateCardStatus();
            }
        }

        /// <summary>
        /// método encargado de evaluar el estado de la tarjeta y comunicar su valor a la suscripción "GotCardStatus".
        /// </summary>
        private void EvaluateCardStatus()
        {
            // Only the exact text "ACTIVA" counts as unblocked; any other status, such as
            // "INACTIVA" or "POR IMPRIMIR", sets IsBlocked and offers "Desbloquear".
            if (CardStatus == "ACTIVA")
            {
                CardStatusAction = "Bloquear";
                IsBlocked = false;
            }
            else
            {
                CardStatusAction = "Desbloquear";
                IsBlocked = true;
            }
            // Subscribers to "GotCardStatus" receive the status text.
            MessagingCenter.Send(this, "GotCardStatus", CardStatus);
        }

        /// <summary>
        /// Método que obtiene los tipos de cuenta de un producto.
        /// </summary>
        /// <param name="listAccountServices"></param>
        private void GetAccountTypeByProduct(List<AppAccountType> listAccountServices)
        {
            // When the product has no account types in SQLite, ListAccountXProduct keeps its
            // previous value. The loading popup is closed on the main thread either way.
            List<CoreWalletUtilities.AccountType> accountsTypesInBD = App.BDSQLite.SelectAccountTypeByProduct(CachedData.OptionSelected)?.ToList();
            if (accountsTypesInBD != null && accountsTypesInBD.Count > 0)
            {
                ListAccountXProduct = new ObservableCollection<AppAccountType>(ProductExtension.SetListAccountXProduct(listAccountServices, accountsTypesInBD));
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            });
        }

        /// <summary>
        /// Método encargado de crear los items de cuentas
        /// </summary>
        /// <param name="listAccountServices">Listado de servicios de cuentas de un producto</param>
        private void CreateItemsAccountProduct(List<AppAccountType> listAccountServices, List<CoreWalletUtilities.AccountType> accountsTypesInBD)
        {
            ListAccountXProduct = new ObservableCollection<AppAccountType>(ProductExtension.SetListAccountXProduct(listAccountServices, accountsTypesInBD));
            // The timestamp is converted without an emptiness check. Convert.ToDateTime returns
            // DateTime.MinValue for null and throws FormatException for an empty string.
            DateTime date = Convert.ToDateTime(CachedData.LastUpdateAccountsAssociatedWithProduct);
            LastUpdateAccountsAssociatedWithProduct = date.ToString("dddd, dd MMMM yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("es-ES"));
        }

        /// <summary>
        /// Método que realiza la consulta de las últimas transacciones administrativas realizadas sobre el producto, en donde se busca la propiedad "lockCard" la cual indica si la funcionalidad de bloqueo de tarjeta esta disponible para el cliente.
        /// </summary>
        /// <param name="responseCode">Código de respuesta obtenido del Request al consultar las últimas transacciones administrativas sobre un producto.</param>
        private void GetPropertiesTrxAdministrativas(string responseCode)
        {
            // Finds the Control row whose Name equals the response code and reads its Spanish
            // properties using its Id parsed as an int. A missing row hides the block button. A
            // null property list or a missing LOCKCARD property returns early and leaves the
            // previous visibility unchanged.
            Control administrativeTransactionControl = App.BDSQLite.GetTableInfo<Control>().Find(x => x.Name == responseCode);
            if (administrativeTransactionControl != null)
            {
                var listPropertiesControl = App.BDSQLite.SelectPropertiesOfControl(int.Parse(administrativeTransactionControl.Id), TypeLanguage.es);
                if (listPropertiesControl == null)
                    return;
                var lockControlProperty = listPropertiesControl.Find(s => s.Name.ToUpper().Equals("LOCKCARD"));
                if (lockControlProperty == null)
                    return;
                // The property name is matched case-insensitively through ToUpper; only the values
                // "1" or "true" make the button visible.
                IsButtonBlockCardVisible = lockControlProperty.Value == "1" || lockControlProperty.Value == "true";
            }
            else
            {
                IsButtonBlockCardVisible = false;
            }
        }

        /// <summary>
        /// Método encargado de capturar la selección de la cuenta y realizar el envío a movimientos de la cuenta seleccionada.
        /// </summary>
        private async Task SeeAccountMovements()
        {
            if (AccountSelected != null)
            {
                MessagingCenter.Send<object>(this, "Clear_Selected_ItemAccount");
                // The selected account is stored as JSON in CachedData for the movements page to
                // read.
                CachedData.AccountSelected = TaskNewtonsoft.SerializarObjetoAJSON(AccountSelected);
                await AppNavigationPage.NavigateOnFlowAccountsOfProduct(AppNavigationPage.PageNavigateOnAccountsOfProduct.AccountMovements, "");
            }
        }

        /// <summary>
        /// Método encargado de inicializar el flujo para realizar el desbloqueo de la tarjeta.
        /// </summary>
        /// <returns></returns>
        public async Task Action_UnblockCard()
        {
            // The loading popup opened here is closed later by the OTP error path, the OTP
            // warning, an OTP mismatch, or the result of the unblock call.
            await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
            var responseTaskGenerateTokenOTP = UtilitiesCoreWallet.GenerateTokenOTP(null, null, true);
            // A task that is already faulted goes to the error path; a null task goes to
            // SuccessGenerateTokenOTP, which then shows the warning toast.
            if (responseTaskGenerateTokenOTP?.Status == TaskStatus.Faulted && responseTaskGenerateTokenOTP?.Exception != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ErrorGenerateTokenOTP(responseTaskGenerateTokenOTP);
                });
            }
            else
            {
                await SuccessGenerateTokenOTP(responseTaskGenerateTokenOTP);
            }
        }

        /// <summary>
        /// Método encargado de encapsular el error generado en el servicio "GenerateTokenOTP".
        /// </summary>
        /// <param name="responseTaskGenerateTokenOTP"></param>
        private void ErrorGenerateTokenOTP(Task<dynamic> responseTaskGenerateTokenOTP)
        {
            // Closes the loading popup and pops the current page before the error is shown on the
            // main thread.
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            Application.Current.MainPage.Navigation.PopAsync();
            Device.BeginInvokeOnMainThread(() =>
            {
                TaskErrorResponse.ManageErroResponseTask(responseTaskGenerateTokenOTP);
            });
        }

        /// <summary>
        /// Método encargado de encapsular la respuesta obtenida del servicio "GeneratedTokenOTP", con el fin de mostrar la página correspondiente para el ingreso del código de validación.
        /// </summary>
        /// <param name="responseTaskGenerateTokenOTP"></param>
        private async Task SuccessGenerateTokenOTP(Task<dynamic> responseTaskGenerateTokenOTP)
        {
            bool nextStep = false;
            dynamic resultResponseTaskGenerateTokenOTP = null;
            // A null task leaves the result null, which leads to the warning toast below.
            if (responseTaskGenerateTokenOTP != null) resultResponseTaskGenerateTokenOTP = await responseTaskGenerateTokenOTP;

            // Only a non-empty string result is accepted as the token; any other type, or an empty
            // string, shows the server warning.
            if (resultResponseTaskGenerateTokenOTP is string tokenGenerated)
            {
                TokenOTP = tokenGenerated;
                if (!string.IsNullOrEmpty(TokenOTP))
                {
                    nextStep = true;
                }
            }

            if (nextStep)
            {
                Device.BeginInvokeOnMainThread(async () =>
                 {
                     // The handler is attached before the page is pushed, so a code entered on the
                     // keypad reaches PageTecladoValidacionOTP_EventHandler_OTPTokenEntered.
                     PageTecladoValidacionOTP pageTeclado = new PageTecladoValidacionOTP();
                     pageTeclado.EventHandler_OTPTokenEntered += async (s, e) => { await PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(s); };
                     await Application.Current.MainPage.Navigation.PushAsync(pageTeclado);
                 });
            }
            else
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el OTP de validación. Inténtelo nuevamente en unos minutos.", TypesMessage.warning);
            }
        }

        /// <summary>
        /// Método que valida si el código de validación con expiración es el mismo que el enviado por el cliente, de ser correcto procede a ejecutar el Paylaod del método "UnblockCard".
        /// </summary>
        /// <param name="sender"></param>
        private async Task PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(object sender)
        {
            // The sender must be a ViewTecladoValidacionOTP. The comparison is an exact,
            // case-sensitive match with TokenOTP, and on a mismatch the keypad page stays open so
            // the user can type the code again.
            string OTPTokenEntered = ((ViewTecladoValidacionOTP)sender).OTPTokenEntered;
            if (string.IsNullOrEmpty(TokenOTP) || !TokenOTP.Equals(OTPTokenEntered))
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El código ingresado no coincide con el código enviado.", TypesMessage.warning);
                return;
            }
            // The keypad page is popped before the unblock request is sent.
            await Application.Current.MainPage.Navigation.PopAsync();
            await UnblockCardWithToken();
        }

        /// <summary>
        /// Invoked with true on the main thread after a successful unblock, but only when the card
        /// was not "POR IMPRIMIR".
        /// </summary>
        public Action<bool> UnlockCard { get; set; }
        /// <summary>
        /// Metodo que realiza el llamado al servicio para desbloquear la tarjeta con el cliente, y vuelve la vista a su estado original.
        /// </summary>
        /// <returns></returns>
        private async Task UnblockCardWithToken()
        {
            Task<Transaction> responseTaskUnblockCard = null;
            try
            {
                // Sends the same TokenOTP that the user matched on the keypad. A task that is
                // already faulted goes to ErrorUnblockCard; otherwise success requires a non-null
                // ReceiptNum.
                responseTaskUnblockCard = UtilitiesCoreWallet.UnblockCard(TokenOTP, CachedData.OptionSelected);
                if (responseTaskUnblockCard.Status == TaskStatus.Faulted && responseTaskUnblockCard.Exception != null)
                {
                    AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    Device.BeginInvokeOnMainThread(() =>
                        ErrorUnblockCard(responseTaskUnblockCard)
                    );
                }
                else
                {
                    var oResponseUnblockCardTask = await responseTaskUnblockCard;
                    if (oResponseUnblockCardTask?.ReceiptNum != null)
                    {
                        SuccessUnblockCard();
                    }
                }
            }
            catch (AppNotificationException nex)
            {
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(nex, true, null, true, null, false, false));
            }
            catch (Exception ex)
            {
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(new AppNotificationException(ex.Message, ex, "ProductExtension() => UnblockCardWithToken();",
                    "Han surgido fallas al desbloquear la tarjeta, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                    "Han surgido fallas al intentar desbloquear"), "One or more errors occurred.", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", false);
            }
        }

        /// <summary>
        /// Método que realiza el encapsulamiento de falla de conexión.
        /// </summary>
        private async Task ErrorUnblockCard(Task<Transaction> responseTaskUnblockCard)
        {
            // Pops the current page and then shows the task's error on the main thread.
            await Application.Current.MainPage.Navigation.PopAsync();
            Device.BeginInvokeOnMainThread(() =>
            {
                TaskErrorResponse.ManageErroResponseTask(responseTaskUnblockCard);
            });
            IsBlocked = true; //se debe dejar el link de desbloquear activado.
        }

        /// <summary>
        /// Metodo que realiza el tratamiento de la respuesta del servicio de  Desbloquear la tarjeta del cliente.
        /// </summary>
        private void SuccessUnblockCard()
        {
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            // A card in "POR IMPRIMIR" becomes "INACTIVA", stays blocked and gets an extra
            // instruction in the message. Any other card becomes "ACTIVA", and UnlockCard is
            // notified.
            StringBuilder strMessage = new StringBuilder("Transacción exitosa. Tarjeta desbloqueada.");
            if (CardStatus.Equals("POR IMPRIMIR"))
            {
                //Si la tarjeta se encuentra en "POR IMPRIMIR", en este punto quedará deshabilitada y permitira cambiar su estado mediante el flujo de activación de tarjeta en la App.
                CardStatus = "INACTIVA";
                IsBlocked = true;
                strMessage.Append(" Por favor activala desde la opción de activación de tarjeta.");
            }
            else
            {
                CardStatus = "ACTIVA";
                IsBlocked = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    UnlockCard?.Invoke(true);
                });
            }
            var result = strMessage.ToString();
            // Both outcomes end with a single System-type toast that shows the message built
            // above.
            AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("confirmation", result, TypesMessage.System);
        }
        #endregion
    }
}
