/*
 * Shows the movements of one account. The account chosen on the accounts page arrives as JSON in
 * CachedData.AccountSelected, is read once at construction, and its title, card number and balance
 * are bound straight away. Loading then runs on the main thread: a loading popup is shown and the
 * movements are requested for the product id in CachedData.OptionSelected and the account's id.
 * Each movement's date, time and title are reformatted before it enters the bound list.
 * MovementsReady and DataExist are cleared at the start of a load and set again when the load
 * ends, whatever the outcome. Two commands reload the list: one empties the cached movements
 * first, and the other also drives the pull-to-refresh indicator.
 */
namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using BilleteraMovil.Helpers;
    using BilleteraMovil.Helpers.Extension;
    using BilleteraMovil.Helpers.Utilities.Cache;
    using BilleteraMovil.Helpers.Utilities.CoreWallet;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Models.DataServices;
    using Telnotor.AppMovil.CoreWallet.Models.General;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using Xamarin.Forms;

    public class VMPageAccountMovements : NotifyChangeInProperty
    {
        #region Global Variables.

        private string? _accountName;
        private string? _cardNumber;
        /// <summary>
        /// Filled only in the constructor from the cached JSON; when deserialization yields null,
        /// the load below fails as soon as it reads the account id.
        /// </summary>
        private readonly AppAccountType? accountSelected;
        private ObservableCollection<AppMovement> _listMovementXAccount;
        private string? _accountBalance;
        private bool _movementsReady;
        private bool _isRefreshing;
        private bool _dataExist;

        #endregion

        #region Global Variables With Get Set

        public ObservableCollection<AppMovement> ListMovementXAccount
        {
            get => this._listMovementXAccount;
            set
            {
                this._listMovementXAccount = value;
                OnPropertyChanged(nameof(ListMovementXAccount));
            }
        }

        public bool MovementsReady
        {
            get => this._movementsReady;
            set
            {
                this._movementsReady = value;
                OnPropertyChanged(nameof(MovementsReady));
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

        public string? AccountName
        {
            get => this._accountName;
            set
            {
                this._accountName = value;
                OnPropertyChanged(nameof(AccountName));
            }
        }

        public string? CardNumber
        {
            get => this._cardNumber;
            set
            {
                this._cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }

        public string? AccountBalance
        {
            get => this._accountBalance;
            set
            {
                this._accountBalance = value;
                OnPropertyChanged(nameof(AccountBalance));
            }
        }

        public bool DataExist
        {
            get => this._dataExist;
            set
            {
                this._dataExist = value;
                OnPropertyChanged(nameof(DataExist));
            }
        }
        #endregion

        #region Binding Event Variables.

        /// <summary>
        /// Event to the action for refresh request.
        /// </summary>
        public ICommand OnClickButton_RefreshListMovementXAccount { get; set; }

        /// <summary>
        /// Event of method to update product.
        /// </summary>
        public ICommand OnClickButton_UpdateListMovementXAccount { get; set; }
        #endregion

        public VMPageAccountMovements()
        {
            this.accountSelected = TaskNewtonsoft.DeserializarObjeto<AppAccountType>(CachedData.AccountSelected);
            // Initialization is posted to the main thread rather than awaited, so the constructor
            // returns before any data is loaded.
            Device.BeginInvokeOnMainThread(async () => await this.InitializePageAccountMovements());
        }

        public async Task InitializePageAccountMovements()
        {
            try
            {
                // Both flags start false so the view can hide the list until
                // GetMovementsAssociatedWithAccount sets them back in its finally block.
                this.MovementsReady = false;
                this.DataExist = false;
                if (this.accountSelected != null)
                {
                    this.AccountName = this.accountSelected.Title;
                    this.CardNumber = this.accountSelected.CardNumber;
                    this.AccountBalance = this.accountSelected.AvailableDalance;
                }

                // The commands are assigned after construction, so a property change is raised for
                // each one to let bindings made earlier see them.
                this.OnClickButton_RefreshListMovementXAccount = new Command(async () => await this.ActionEvent_RefreshMovementsAssociatedWithAccount());
                this.OnClickButton_UpdateListMovementXAccount = new Command(async () => await this.ActionEvent_UpdateListMovementsAssociatedWithAccount());
                OnPropertyChanged(nameof(OnClickButton_RefreshListMovementXAccount));
                OnPropertyChanged(nameof(OnClickButton_UpdateListMovementXAccount));

                await this.GetMovementsAssociatedWithAccount();
            }
            catch (Exception ex)
            {
                #pragma warning disable CS0612 // Type or member is obsolete
                // Any loading popup opened before the failure is closed before the error is
                // reported.
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                #pragma warning restore CS0612 // Type or member is obsolete
                AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = "VMPageAccountMovements() => InitializePageAccountMovements();",
                    DatabaseMessage = "¡Error! Han surgido fallas al intentar cargar los movimientos, por favor intente nuevamente.",
                    Observations = "Han surgido fallas al intentar cargar los movimientos, por favor intente nuevamente."
                };

                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(AppException, true, null, true, null, true, true));
            }
        }

        /// <summary>
        /// Action event to update list movement associated with account.
        /// </summary>
        private async Task ActionEvent_UpdateListMovementsAssociatedWithAccount()
        {
            // The stored movement list is emptied before the reload starts.
            CachedData.ListMovementByAccount = string.Empty;
            await this.GetMovementsAssociatedWithAccount();
        }

        /// <summary>
        /// Obtener la lista de movimientos asociados a la cuenta.
        /// </summary>
        private async Task GetMovementsAssociatedWithAccount()
        {
            try
            {
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // An OptionSelected of 0 means no product is chosen, so nothing is requested and
                // only the loading popup opened above is closed.
                if (CachedData.OptionSelected != 0)
                {
                    // The task is passed on without being awaited. EvaluateResultGetMovements
                    // checks whether it has already faulted; otherwise AddListMovements awaits it,
                    // so a later failure is rethrown there and caught below. If accountSelected is
                    // null, reading its Id throws here and the general handler reports it.
                    Task<List<AppMovement>?> responseTaskMovements = UtilitiesCoreWallet.GetMovementsAssociatedToUserAccount(CachedData.OptionSelected, this.accountSelected.Id);
                    await this.EvaluateResultGetMovements(responseTaskMovements);
                }
                else
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                }
            }
            catch (AppNotificationException appException)
            {
                // An error that is already an application error is traced unchanged; closing the
                // popup and tracing are posted together to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    await BaseViewModel.TraceException(appException, true, null, true, null, false, false);
                });
            }
            catch (Exception exception)
            {
                // Any other exception is wrapped with this method as its source and a generic
                // availability message for the user, then reported the same way.
                AppNotificationException appException = new AppNotificationException(
                    exception.Message,
                    exception,
                    "VMPageAccountMovements() => GetMovementsAssociatedWithAccount()",
                    "Estimado usuario, nuestro autorizador presenta problemas de disponibilidad al intentar cargar los movimientos",
                    string.Empty);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    await BaseViewModel.TraceException(appException, true, null, true, null, false, false);
                });
            }
            finally
            {
                // Runs after success and after either handler, so the view always leaves its
                // loading state; these flags do not say whether any movement was found.
                this.DataExist = true;
                this.MovementsReady = true;
            }
        }

        /// <summary>
        /// Evaluar resultado para obtener los movimientos.
        /// </summary>
        /// <param name="responseTaskMovements">Recibe respuesta de la consulta de los movimientos.</param>
        private async Task EvaluateResultGetMovements(Task<List<AppMovement>?> responseTaskMovements)
        {
            // The status is read once, at this point, so only a task that has already faulted
            // takes this branch, and the error shown comes from the task itself.
            if (responseTaskMovements.Status == TaskStatus.Faulted && responseTaskMovements.Exception != null)
            {
                #pragma warning disable CS0612 // Type or member is obsolete
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                #pragma warning restore CS0612 // Type or member is obsolete
                Device.BeginInvokeOnMainThread(() => responseTaskMovements.ShowErrorTaskResponse());
            }
            else
            {
                await this.AddListMovements(responseTaskMovements);
            }
        }

        /// <summary>
        /// Agregar lista de movimientos para cuenta seleccionada.
        /// </summary>
        /// <param name="responseTaskMovements">Recibe respuesta de la obtencion de los productos.</param>
        private async Task AddListMovements(Task<List<AppMovement>?> responseTaskMovements)
        {
            List<AppMovement>? listMovementsFromServices = await responseTaskMovements;

            // A null or empty result leaves the previous list bound unchanged; only a non-empty
            // result replaces it with a fresh collection.
            if (listMovementsFromServices != null && listMovementsFromServices.Count > 0)
            {
                this.ListMovementXAccount = new ObservableCollection<AppMovement>();

                foreach (AppMovement movement in listMovementsFromServices)
                {
                    DateTime dateTime = this.ExtractDateTimeFromString(movement.DateTimeTransaction);
                    // The raw timestamp field is overwritten with display text (a Spanish weekday,
                    // day, month name and year), so it cannot be parsed again from the same
                    // object.
                    movement.DateTimeTransaction = dateTime.ToString("dddd, dd MMMM yyyy", CultureInfo.CreateSpecificCulture("es-ES"));
                    // Uses the 12-hour clock with no culture given, so the designator follows the
                    // device culture: hour 14 and minute 05 give "02:05" followed by the afternoon
                    // designator.
                    movement.TimeTransaction = dateTime.ToString("hh:mm tt");
                    // Lowering the text first makes title casing work on all-caps input: "PAGO DE
                    // SERVICIO" becomes "Pago De Servicio".
                    movement.Title = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(movement.Title.ToLower());
                    this.ListMovementXAccount.Add(movement);
                }
            }

            // The loading popup is closed here on the success path, including when no movements
            // came back.
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        /// <summary>
        /// Refrescar el item cuando ocurre un error.
        /// </summary>
        private async Task ActionEvent_RefreshMovementsAssociatedWithAccount()
        {
            // IsRefreshing drives the pull-to-refresh indicator, and DataExist is cleared so the
            // view hides the list during the reload.
            this.IsRefreshing = true;
            this.DataExist = false;

            try
            {
                await this.GetMovementsAssociatedWithAccount();
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred when it has text; otherwise a generic
                // service-outage text is shown in a toast.
                string message = !string.IsNullOrEmpty(ex.InnerException?.Message)
                                 ? ex.InnerException?.Message
                                 : "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";

                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", message);
            }

            // Reset after the try so the indicator stops whether the reload worked or failed.
            this.IsRefreshing = false;
            this.DataExist = true;
        }

        /// <summary>
        /// Extraer fecha y hora desde string.
        /// </summary>
        /// <param name="dateTimeTransaction">Recibe formato date and time del movimiento.</param>
        /// <returns>Retorna instancia de fecha y hora.</returns>
        private DateTime ExtractDateTimeFromString(string dateTimeTransaction)
        {
            // Expects at least 14 digits laid out as year (4 digits), then month, day, hour,
            // minute and second (2 each). A shorter string throws ArgumentOutOfRangeException and
            // non-digits throw FormatException, and both reach the caller's handlers.
            int year = Convert.ToInt32(dateTimeTransaction.Substring(0, 4));
            int month = Convert.ToInt32(dateTimeTransaction.Substring(4, 2));
            int day = Convert.ToInt32(dateTimeTransaction.Substring(6, 2));
            int hour = Convert.ToInt32(dateTimeTransaction.Substring(8, 2));
            int minute = Convert.ToInt32(dateTimeTransaction.Substring(10, 2));
            int second = Convert.ToInt32(dateTimeTransaction.Substring(12, 2));

            // The value is tagged as UTC but never converted, and AddListMovements formats it as
            // it is, so the time shown is the one in the string.
            return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
        }
    }
}
