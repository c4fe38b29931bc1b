namespace BilleteraMovil.Helpers.Utilities.CoreWallet
{
    /// <summary>
    /// Clase utilitaria que se encaga de define la configuración inicial para el consumo
    /// de servicios
    /// </summary>
    public sealed class SetupParameters
    {
        #region ATTRIBUTES

        /// <summary>
        /// Datos correspondientes al cliente
        /// </summary>
        public const string Owner = "CONTOSO";

        /// <summary>
        /// Nombre de la base de datos
        /// </summary>
        public const string NameBD = "CONTOSOWallet.db";

        /// <summary>
        /// URL para el servicio de autenticación
        /// </summary>
        public const string EndpointSecureAuthenticationServiceWithEncryption = "v2/auth/users";

        /// <summary>
        /// URL para el servicio de autenticación
        /// </summary>
        public const string EndpointSecureAuthenticationServiceWithEncryptionV2 = "v2/authv2/users";

        /// <summary>
        /// URL para el servicio de autenticación de validar inicio de sesión
        /// </summary>
        public const string EndpointServiceUserLogin = "user/Login";

        /// <summary>
        /// URL para el servicio de validar términos y condiciones
        /// </summary>
        public const string EndpointServiceValidateTermsAndConditions = "user/Terms";

        /// <summary>
        /// URL para los servicios web financieros
        /// </summary>
        public const string EndpointServiceFinancial = "v2/financial";

        /// <summary>
        /// URL para los servicios web administrativos
        /// </summary>
        public const string EndpointServiceAdministrative = "transferaccounts";

        /// <summary>
        /// URL para el servicio de sincronización del propietario
        /// </summary>
        public const string EndpointServiceSynchronizationOwner = "tables/owner/";

        /// <summary>
        /// URL para el servicio de sincronización del usuario
        /// </summary>
        public const string EndpointServiceSynchronizationUser = "synchronizer/tables/user";

        /// <summary>
        /// URL para el servicio de eliminar cuenta registrada
        /// </summary>
        public const string EndpointServiceDeleteRegisteredAccount = "registeredaccount";

        /// <summary>
        /// URL para el servicio versiones de la aplicación
        /// </summary>
        public const string EndpointServiceCheckAppVersion = "app/version/";

        /// <summary>
        /// URL para el servicio de enrolamiento
        /// </summary>
        public const string EndpointServiceEnrolledUsers = "EnrolledUsers";

        /// <summary>
        /// URL para el servicio de enrolamiento por tipo
        /// </summary>
        public const string EndpointServiceTypeEnrolledUsers = "EnrolledUsers/typeenrolledusers";

        /// <summary>
        /// URL para el servicio de intentos de validación de identidad
        /// </summary>
        public const string EndpointServiceIdentityValidationAttempts = "enrolledusers/attempts";

        /// <summary>
        /// URL para el servicio de trazabilidad
        /// </summary>
        public const string EndpointServiceTraceabilityBanners = "TraceabilityBanners";

        /// <summary>
        /// URL para el servicio de traer las cuentas registradas
        /// </summary>
        public const string EndpointServiceRegisteredAccounts = "getaccounts";

        /// <summary>
        /// Vector utilitario para consumos WS que necesitan encriptarse
        /// </summary>
        public static readonly string InitializationVector = "U+OPSZAnc76/EgkrvklNgg==";

        #endregion ATTRIBUTES

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor que se encarga de inicializar la clase
        /// </summary>
        private SetupParameters()
        {
        }

        #endregion
    }
}
