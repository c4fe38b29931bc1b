/*
 * Shows the accounts belonging to the product whose id is in CachedData.OptionSelected, and opens
 * the movements page for a chosen account. At construction, the product's label is read from the
 * local SQLite store, the cached account list is cleared, and loading starts without being
 * awaited. Loading uses accounts held in the credit-product cache when there are any; otherwise it
 * asks the service and saves the answer to that cache. Each account is then joined with the
 * account types stored for the product before the list, card status, total limit and last-update
 * text are bound. Selecting an account writes it as JSON to CachedData.AccountSelected and
 * navigates, which is where the movements page picks it up.
 */
namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using BilleteraMovil.Helpers;
    using BilleteraMovil.Helpers.Extension;
    using BilleteraMovil.Helpers.Utilities;
    using BilleteraMovil.Helpers.Utilities.Cache;
    using BilleteraMovil.Helpers.Utilities.CoreWallet;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Models.DataServices;
    using Telnotor.AppMovil.CoreWallet.Models.General;
    using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
    using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
    using Xamarin.Forms;

    public class VMPageCreditAccountsByProduct : NotifyChangeInProperty
    {
        #region Global Variables.

        private string? _productName;
        private decimal _totalLimit;
        private string? _cardStatus;
        private bool _accountsReady;
        private bool _isRefreshing;
        private string? _lastUpdateAccountsAssociatedWithProduct;
        private AppAccountType? _accountSelected;
        /// <summary>
        /// Replaced as a whole on each load rather than edited in place, so bindings receive a new
        /// collection each time.
        /// </summary>
        private ObservableCollection<AppAccountType>? _listAccountXProduct;
        #endregion

        #region Global Variables With Get Set.

        public string? ProductName
        {
            get => this._productName;
            set
            {
                this._productName = value;
                OnPropertyChanged(nameof(ProductName));
            }
        }

        public decimal TotalLimit
        {
            get => this._totalLimit;
            set
            {
                this._totalLimit = value;
                OnPropertyChanged(nameof(TotalLimit));
            }
        }

        public string? CardStatus
        {
            get => this._cardStatus;
            set
            {
                this._cardStatus = value;
                OnPropertyChanged(nameof(CardStatus));
            }
        }

        public AppAccountType? AccountSelected
        {
            get => this._accountSelected;
            set
            {
                this._accountSelected = value;
                // Navigation is started from the setter without blocking the calling thread.
                _ = this.SeeAccountMovements();
                // By the time this notification is raised, SeeAccountMovements has already sent
                // its message and written the cached account, because it runs synchronously up to
                // its first await.
                OnPropertyChanged(nameof(AccountSelected));
            }
        }

        public ObservableCollection<AppAccountType>? ListAccountXProduct
        {
            get => this._listAccountXProduct;
            set
            {
                this._listAccountXProduct = value;
                OnPropertyChanged(nameof(ListAccountXProduct));
            }
        }

        public bool AccountsReady
        {
            get => this._accountsReady;
            set
            {
                this._accountsReady = value;
                OnPropertyChanged(nameof(AccountsReady));
            }
        }

        public bool IsRefreshing
        {
            get => this._isRefreshing;
            set
            {
                this._isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public string? LastUpdateAccountsAssociatedWithProduct
        {
            get => this._lastUpdateAccountsAssociatedWithProduct;
            set
            {
                this._lastUpdateAccountsAssociatedWithProduct = value;
                OnPropertyChanged(nameof(LastUpdateAccountsAssociatedWithProduct));
            }
        }
        #endregion

        #region Binding Event Variables.

        /// <summary>
        /// Event to the action for refresh request.
        /// </summary>
        public ICommand? OnClickButton_RefreshListAccountXProduct { get; set; }

        /// <summary>
        /// Event of method to update product.
        /// </summary>
        public ICommand? OnClickButton_UpdateListAccountXProduct { get; set; }
        #endregion

        public VMPageCreditAccountsByProduct()
        {
            this.InitializePageCreditAccounts();
        }

        /// <summary>
        /// Method call when page about is initialized.
        /// </summary>
        private void InitializePageCreditAccounts()
        {
            try
            {
                this.AccountsReady = false;
                // The product list is read from the local database and searched by the shared
                // selected id; with no match, ProductName stays unset.
                var productItem = App.BDSQLite.SelectProductsFromAnOwner().Find(p => p.Id == CachedData.OptionSelected);
                if (productItem != null)
                {
                    this.ProductName = productItem.Label;
                }

                this.OnClickButton_RefreshListAccountXProduct = new Command(async () => await this.ActionEvent_RefreshAccountXProduct());
                this.OnClickButton_UpdateListAccountXProduct = new Command(async () => await this.ActionEvent_UpdateListAccountXProduct());

                // The cached account list is cleared before the first load starts.
                CachedData.ListAccountByProduct = string.Empty;
                // The load is started but not awaited, so the constructor returns at once and the
                // properties it sets arrive later through change notifications.
                _ = this.GetAccountsAssociatedWithProduct();

                // Shows the last-update time left by an earlier load straight away; a successful
                // service load formats it again in CreateItemsAccountProduct.
                if (!string.IsNullOrEmpty(CachedData.LastUpdateAccountsAssociatedWithProduct))
                {
                    DateTime date = Convert.ToDateTime(CachedData.LastUpdateAccountsAssociatedWithProduct);
                    // Formats with full Spanish weekday and month names and a 24-hour time.
                    this.LastUpdateAccountsAssociatedWithProduct = date.ToString("dddd, dd MMMM yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("es-ES"));
                }
            }
            catch (Exception ex)
            {
                AppNotificationException AppException = new AppNotificationException(
                    ex.Message,
                    ex,
                    "VMPageCreditAccountsByProduct() => InitializePageCreditAccounts();",
                    "¡Error! Han surgido fallas al intentar cargar los productos, por favor intente nuevamente.",
                    "Han surgido fallas al intentar cargar los productos, por favor intente nuevamente.");
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException, true, null, true, null, true, true));
            }
        }

        /// <summary>
        /// Actualizar lista de producto - cuentas.
        /// </summary>
        private async Task ActionEvent_UpdateListAccountXProduct()
        {
            // Clearing AccountsReady first lets the view hide the list until the reload sets it
            // back at the end of GetAccountsAssociatedWithProduct.
            this.AccountsReady = false;
            CachedData.ListAccountByProduct = string.Empty;
            await this.GetAccountsAssociatedWithProduct();
        }

        /// <summary>
        /// Obtener la lista de cuentas asociadas al producto.
        /// </summary>
        private async Task GetAccountsAssociatedWithProduct()
        {
            try
            {
                // With no product selected, nothing is requested and only the loading popup is
                // closed.
                if (CachedData.OptionSelected == 0)
                {
                    Device.BeginInvokeOnMainThread(async () => await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp());
                    return;
                }

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // The product info task is not awaited and its result is not used here; only a
                // fault that has already happened at this point stops the account listing.
                Task<Transaction> detailsProductAccount = UtilitiesCoreWallet.GetUserProductInfo(CachedData.OptionSelected);

                if (detailsProductAccount.Status == TaskStatus.Faulted && detailsProductAccount.Exception != null)
                {
                    detailsProductAccount.ShowErrorTaskResponse();
                }
                else
                {
                    await this.ListAccountAssociatedWithProduct();
                }
            }
            catch (AppNotificationException appException)
            {
                // Errors that are already application errors are traced unchanged on the main
                // thread.
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException, true, null, true, null, false, false));
            }
            catch (Exception exception)
            {
                // Other exceptions show the inner exception's message to the user when it has
                // text, or a generic outage text otherwise.
                string message = !string.IsNullOrEmpty(exception.InnerException?.Message)
                                 ? exception.InnerException?.Message
                                 : "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";

                AppNotificationException appException = new AppNotificationException(
                    exception.Message,
                    exception,
                    "VMPageCreditAccountsByProduct() => GetAccountsAssociatedWithProduct();",
                    message,
                    string.Empty);

                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException, true, null, true, null, false, false));
            }

            // Reached after success and after both handlers, so the list is marked ready even when
            // loading failed.
            this.AccountsReady = true;
        }

        /// <summary>
        /// Obtener la lista de cuentas asociadas al producto.
        /// </summary>
        private async Task ListAccountAssociatedWithProduct()
        {
            // Cached accounts, when there are any, are used without calling the service.
            List<AppAccountType>? listConditionsAccounts = UtilitiesCachedData.GetAccountsAssociatedToUserProductCredit();

            if (listConditionsAccounts?.Count > 0)
            {
                this.GetAccountTypeByProduct(listConditionsAccounts);
            }
            else
            {
                // Only reached when the cache has no accounts. The task's status is checked before
                // awaiting, so a fault that has already happened is shown instead of rethrown; a
                // later fault is rethrown by the await below.
                Task<List<AppAccountType>?> accountDetailTransaction = UtilitiesCoreWallet.GetAccountsAssociatedToUserProduct(CachedData.OptionSelected);

                if (accountDetailTransaction.Status == TaskStatus.Faulted && accountDetailTransaction.Exception != null)
                {
                    accountDetailTransaction.ShowErrorTaskResponse();
                }
                else
                {
                    listConditionsAccounts = await accountDetailTransaction;
                    if (listConditionsAccounts != null)
                    {
                        this.SaveAccountsAssociated(listConditionsAccounts);
                    }
                }
            }
        }

        /// <summary>
        /// Guardar cuentas asociadas al producto.
        /// </summary>
        /// <param name="listAccountServices">Recibe lista con las cuentas asociadas al producto desde el servicio.</param>
        private void SaveAccountsAssociated(List<AppAccountType> listAccountServices)
        {
            // A null or empty list skips the cache write and the list rebuild, but still closes
            // the popup and goes through the inactive check.
            if (listAccountServices?.Count > 0)
            {
                UtilitiesCachedData.SaveAccountsAssociatedToUserProductCredit(listAccountServices);
                // The account types stored for the product are what SetListAccountXProduct joins
                // onto each service account; when there are none, the bound list is left
                // unchanged.
                var accountsTypesInBD = App.BDSQLite.SelectAccountTypeByProduct(CachedData.OptionSelected)?.ToList();
                if (accountsTypesInBD != null && accountsTypesInBD.Count > 0)
                {
                    this.CreateItemsAccountProduct(listAccountServices, accountsTypesInBD);
                }
            }

            Device.BeginInvokeOnMainThread(async () => await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp());

            // Compares the first account's short name after lowercasing, so "INACTIVO" and
            // "Inactivo" both raise the toast; a null or empty list gives null and no toast.
            if (listAccountServices?.FirstOrDefault()?.ShortName.ToLower() == "inactivo")
            {
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "El producto se encuentra inactivo.");
            }
        }

        /// <summary>
        /// Crear items de la lista de productos-cuentas.
        /// </summary>
        /// <param name="listAccountServices">Recibe lista de cuentas desde el servicio.</param>
        /// <param name="accountsTypesInBD">Recibe lista de cuetnas desde base de datos.</param>
        private void CreateItemsAccountProduct(List<AppAccountType> listAccountServices, List<AccountType> accountsTypesInBD)
        {
            AppAccountType? accountFirstProduct = listAccountServices.FirstOrDefault();
            if (accountFirstProduct != null)
            {
                // Status and limit come from the first account only; for example, a short name of
                // "ACTIVO" gives "Estado del producto: activo".
                this.CardStatus = "Estado del producto: " + accountFirstProduct.ShortName.ToLower();
                this.TotalLimit = Convert.ToDecimal(accountFirstProduct.TotalLimit);
            }

            // The joined list from the SetListAccountXProduct extension is wrapped in a new
            // collection.
            this.ListAccountXProduct = new ObservableCollection<AppAccountType>(listAccountServices.SetListAccountXProduct(accountsTypesInBD));

            // The last-update text is formatted again from the cache after each save that rebuilds
            // the list, in the same Spanish format used at start.
            DateTime date = Convert.ToDateTime(CachedData.LastUpdateAccountsAssociatedWithProduct);
            this.LastUpdateAccountsAssociatedWithProduct = date.ToString("dddd, dd MMMM yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("es-ES"));
        }

        /// <summary>
        /// Obtener listado cuentas y obtener iconos.
        /// </summary>
        /// <param name="listAccountServices">Recibe lista de cuentas.</param>
        private void GetAccountTypeByProduct(List<AppAccountType> listAccountServices)
        {
            // On the cached path the popup is closed first and only the list is rebuilt, so
            // CardStatus, TotalLimit and the last-update text keep their current values.
            Device.BeginInvokeOnMainThread(async () => await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp());

            var accountsTypesInBD = App.BDSQLite.SelectAccountTypeByProduct(CachedData.OptionSelected)?.ToList();

            if (accountsTypesInBD != null && accountsTypesInBD.Count > 0)
            {
                this.ListAccountXProduct = new ObservableCollection<AppAccountType>(listAccountServices.SetListAccountXProduct(accountsTypesInBD));
            }
        }

        /// <summary>
        /// Refrescar el item cuando ocurre un error.
        /// </summary>
        private async Task ActionEvent_RefreshAccountXProduct()
        {
            try
            {
                // IsRefreshing drives the pull-to-refresh indicator. The refresh always asks the
                // service and skips both the account cache check and the product info request.
                this.IsRefreshing = true;
                this.AccountsReady = false;

                if (CachedData.OptionSelected != 0)
                {
                    // The async continuation runs on the calling context and is unwrapped, so the
                    // await finishes after the accounts are saved.
                    await UtilitiesCoreWallet.GetAccountsAssociatedToUserProduct(CachedData.OptionSelected).ContinueWith(async responseTaskAccountAssociated =>
                    {
                        if (responseTaskAccountAssociated.Status == TaskStatus.Faulted && responseTaskAccountAssociated.Exception != null)
                        {
                            responseTaskAccountAssociated.ShowErrorTaskResponse();
                        }
                        else
                        {
                            var listAccountServices = await responseTaskAccountAssociated;
                            // A null answer still goes through SaveAccountsAssociated, which then
                            // only closes the popup.
                            this.SaveAccountsAssociated(listAccountServices);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
                }
                else
                {
                    // With no product selected, the refresh only closes the loading popup.
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                }
            }
            catch (Exception ex)
            {
                // Falls back to a generic outage text when no message has text; the error is shown
                // as a toast and is not traced.
                string? message = ex.Message ?? ex.InnerException?.Message;
                message = string.IsNullOrEmpty(message) ? "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias." : message;
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", message);
            }

            // Reset after the try so the indicator stops and the list shows again in every case.
            this.IsRefreshing = false;
            this.AccountsReady = true;
        }

        /// <summary>
        /// Manejador que redirige a la página de movimientos por cuenta.
        /// </summary>
        /// <returns>Tarea a ejecutar.</returns>
        private async Task SeeAccountMovements()
        {
            // A null selection does nothing.
            if (this.AccountSelected != null)
            {
                // The message is sent before the cache write and before navigation.
                MessagingCenter.Send<object>(this, "Clear_Selected_ItemAccount");
                // The movements page reads this JSON in its constructor, so it must be written
                // before navigating.
                CachedData.AccountSelected = this.AccountSelected.SerializarObjetoAJSON();
                await AppNavigationPage.NavigateOnFlowAccountsOfProduct(AppNavigationPage.PageNavigateOnAccountsOfProduct.AccountMovements);
            }
        }
    }
}
