using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Cache
{
    /// <summary>
    /// Clase para administrar las variables cacheadas de la aplicación basados en Plugin.Settings
    /// </summary>
    public static class Settings
    {
        #region Miembros privados

        /// <summary>
        /// Returned when a key is absent. Callers test the empty string with IsNullOrEmpty to mean
        /// "no value stored".
        /// </summary>
        private static readonly int intDefault = 0;

        private static readonly string stringDefault = string.Empty;

        private static readonly bool boolDefault = false;

        /// <summary>
        /// These key strings name persisted entries; renaming one makes values stored under the old
        /// name unreadable.
        /// </summary>
        private const string _currentLoggedIn = "Current_LoggedIn";

        private const string _ownerTablesSynchronized = "Owner_Tables_Synchronized";
        private const string _lastDateUpdated = "Last_Date_Updated";

        private const string _userProfile = "UserProfile";

        /// <summary>
        /// Stores under the key "UserAccountData".
        /// </summary>
        private const string _serAccountData = "UserAccountData";

        private const string _tokenUserAccountData = "TokenUserAccountData";

        #endregion Miembros privados

        #region Propiedades

        /// <summary>
        /// Propiedad para el control de ajustes
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Propiedad para el perfil del usuario
        /// </summary>
        public static string UserProfile
        {
            get => AppSettings.GetValueOrDefault(_userProfile, stringDefault);
            set => AppSettings.AddOrUpdateValue(_userProfile, value);
        }

        /// <summary>
        /// Propiedad para el manejo de la data del usuario
        /// </summary>
        public static string UserAccountData
        {
            get => AppSettings.GetValueOrDefault(_serAccountData, stringDefault);
            set => AppSettings.AddOrUpdateValue(_serAccountData, value);
        }

        /// <summary>
        /// Propiedad para el manejo de la data del token del usuario
        /// </summary>
        public static string TokenUserAccountData
        {
            get => AppSettings.GetValueOrDefault(_tokenUserAccountData, stringDefault);
            set => AppSettings.AddOrUpdateValue(_tokenUserAccountData, value);
        }

        /// <summary>
        /// Propiedad con la fecha del logueo del usuario
        /// </summary>
        public static string CurrentLoggedIn
        {
            get
            {
                // Empty means no session is running; TasksGeneral.CurrentSession starts one on the
                // next call.
                return AppSettings.GetValueOrDefault(_currentLoggedIn, stringDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(_currentLoggedIn, value);
            }
        }

        /// <summary>
        /// Propiedad que dice si las tablas se sincronizaron cuando se creo la base de datos.
        /// </summary>
        public static bool OwnerTablesSynchronized
        {
            get
            {
                // Reads false until a value has been stored.
                return AppSettings.GetValueOrDefault(_ownerTablesSynchronized, boolDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(_ownerTablesSynchronized, value);
            }
        }

        /// <summary>
        /// Propiedad con la última fecha de actulización del servicio Core.
        /// </summary>
        public static string LastDateUpdated
        {
            get
            {
                return AppSettings.GetValueOrDefault(_lastDateUpdated, stringDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(_lastDateUpdated, value);
            }
        }

        #endregion Propiedades
    }
}
