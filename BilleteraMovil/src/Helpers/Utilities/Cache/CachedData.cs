using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace BilleteraMovil.Helpers.Utilities.Cache
{
    /// <summary>
    /// Clase utilitaria que se encarga de gestionar la información del cach?
    /// </summary>
    public static class CachedData
    {
        #region ATTRIBUTES

        /// <summary>
        /// Cach? que guarda la opci?n seleccionada
        /// </summary>
        private const string _optionSelected = "Id_OptionSelected";

        /// <summary>
        /// Cach? que guarda la opci?n seleccionada en la vista de encuesta - navegación
        /// </summary>
        private const string _optionSurveyNavigationView = "Id_OptionSurveyNavigationView";

        /// <summary>
        /// Cach? que guarda el estado del bloqueo de la tarjeta
        /// </summary>
        private static string _CardBlockStatus = "BlockStatus";

        /// <summary>
        /// Cach? que guarda el estado de la activación de la tarjeta
        /// </summary>
        private static string _ActivateCard = "ActivateCard";

        /// <summary>
        /// Cach? que guarda el tipo de servicio seleccionado
        /// </summary>
        private const string _serviceSubTypeSelected = "Id_ServiceSubTypeSelected";

        /// <summary>
        /// Cach? que guarda la última actualización de las cuentas asociadas al producto
        /// </summary>
        private const string _lastUpdateAccountsAssociatedWithProduct = "Last_Update_AccountsAssociatedWithProduct";

        /// <summary>
        /// Cach? que guarda la información de la cuenta seleccionada
        /// </summary>
        private const string _accountSelected = "Account_Selected";

        /// <summary>
        /// Cach? que guarda la información de la lista de cuenta por producto
        /// </summary>
        private const string _listAccountByProduct = "List_Account_By_Product";

        /// <summary>
        /// Cach? que guarda la información de la lista de cuenta por producto crédito
        /// </summary>
        private const string _listAccountByProductCredit = "List_Account_By_ProductCredit";

        /// <summary>
        /// Cach? que guarda la información de la lista de los movimientos de la cuenta
        /// </summary>
        private const string _listMovementByAccount = "List_Movement_By_Account";

        /// <summary>
        /// Clave de cach? donde se almacena información de la factura seleccionada
        /// </summary>
        private const string _invoice_Information = "Invoice_Information";

        /// <summary>
        /// Clave de cach? que nos permite validar si el dispositivo ya es conocido o no
        /// </summary>
        private const string _new_Device = "New_Device";

        #endregion Attributes

        #region METHODS SETTINGS

        /// <summary>
        /// Propiedad expuesta que permite gestionar todo lo concerniente al uso de Cachés en genreral
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        #endregion METHODS SETTINGS

        #region METHODS GET/SET

        /// <summary>
        /// Valor Predeterminado
        /// </summary>
        private static readonly int intDefault = 0;

        /// <summary>
        /// Valor predeterminado
        /// </summary>
        private static readonly string stringDefault = string.Empty;

        /// <summary>
        /// Método especial que se encarga de guardar y recuperar la informaci?n de la opci?n seleccionada.
        /// Se utiliza en el men? principal del usuario
        /// </summary>
        public static int OptionSelected
        {
            get => AppSettings.GetValueOrDefault(_optionSelected, intDefault);
            set => AppSettings.AddOrUpdateValue(_optionSelected, value);
        }

        /// <summary>
        /// Método especial que se encarga de guardar y recuperar la informaci?n de la opci?n seleccionada
        /// en la vista encuesta - navegación (CANAL DIGITAL). Se utiliza en para la encuesta de satisfacción
        /// </summary>
        public static string OptionSurveyNavigationView
        {
            get => AppSettings.GetValueOrDefault(_optionSurveyNavigationView, stringDefault);
            set => AppSettings.AddOrUpdateValue(_optionSurveyNavigationView, value);
        }

        /// <summary>
        /// Método especial que se encarga de guardar y recuperar el estado del bloqueo de la tarjeta.
        /// </summary>
        public static bool CardBlockStatus
        {
            get => AppSettings.GetValueOrDefault(_CardBlockStatus, false);
            set => AppSettings.AddOrUpdateValue(_CardBlockStatus, value);
        }

        /// <summary>
        /// Método especial que se encarga de guardar y recuperar el estado de la activación de la tarjeta.
        /// </summary>
        public static bool ActivateCard
        {
            get => AppSettings.GetValueOrDefault(_ActivateCard, false);
            set => AppSettings.AddOrUpdateValue(_ActivateCard, value);
        }

        /// <summary>
        /// Método especial que se encarga de guardar y recuperar la información del tipo servicio seleccionado
        /// </summary>
        public static int ServiceSubTypeSelected
        {
            get => AppSettings.GetValueOrDefault(_serviceSubTypeSelected, intDefault);
            set => AppSettings.AddOrUpdateValue(_serviceSubTypeSelected, value);
        }

        /// <summary>
        /// Propiedad de caché que nos permite recuperar la última fecha en que se hayan
        /// actualizado las cuentas de acuerdo al producto.
        /// </summary>
        public static string LastUpdateAccountsAssociatedWithProduct
        {
            get => AppSettings.GetValueOrDefault(_lastUpdateAccountsAssociatedWithProduct, stringDefault);
            set => AppSettings.AddOrUpdateValue(_lastUpdateAccountsAssociatedWithProduct, value);
        }

        /// <summary>
        /// Propiedad de caché que nos permite recuperar la cuenta selecciona que será
        /// utilizada en la transferencia o pago de servicios
        /// </summary>
        public static string AccountSelected
        {
            get => AppSettings.GetValueOrDefault(_accountSelected, stringDefault);
            set => AppSettings.AddOrUpdateValue(_accountSelected, value);
        }

        /// <summary>
        /// Propiedad de caché que nos permite recuperar la lista de las cuentas de acuerdo
        /// al producto
        /// </summary>
        public static string ListAccountByProduct
        {
            get => AppSettings.GetValueOrDefault(_listAccountByProduct, stringDefault);
            set => AppSettings.AddOrUpdateValue(_listAccountByProduct, value);
        }

        /// <summary>
        /// Propiedad de caché que nos permite recuperar la lista de las cuentas de acuerdo
        /// al producto crédito
        /// </summary>
        public static string ListAccountByProductCredit
        {
            get => AppSettings.GetValueOrDefault(_listAccountByProductCredit, stringDefault);
            set => AppSettings.AddOrUpdateValue(_listAccountByProductCredit, value);
        }

        /// <summary>
        /// Propiedad de caché que nos permite recuperar la lista de movimientos de acuerdo a la cuenta seleccionada
        /// para luego ser renderizada en la vista principal
        /// </summary>
        public static string ListMovementByAccount
        {
            get => AppSettings.GetValueOrDefault(_listMovementByAccount, stringDefault);
            set => AppSettings.AddOrUpdateValue(_listMovementByAccount, value);
        }

        /// <summary>
        /// Método especial que se encarga de guarda y recuperar la información de la factura.
        /// </summary>
        public static string InvoiceInformation
        {
            get => AppSettings.GetValueOrDefault(_invoice_Information, stringDefault);
            set => AppSettings.AddOrUpdateValue(_invoice_Information, value);
        }

        /// <summary>
        /// Método especial que se encarga de guarda y recuperar si es un dispositivo nuevo.
        /// Se utiliza para proceso de autenticación
        /// </summary>
        public static bool New_Device
        {
            get => AppSettings.GetValueOrDefault(_new_Device, true);
            set => AppSettings.AddOrUpdateValue(_new_Device, value);
        }

        #endregion METHODS GET/SET

        /// <summary>
        /// Direcciones del propietario guardadas en la base de datos local
        /// </summary>
        public static System.Collections.Generic.List<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUrl> GetOwnerUrlsNotReplicated()
        {
            return App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUrl>();
        }
    }
}
