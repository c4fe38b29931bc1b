/*
 * Holds the app's Spanish user-facing texts as string constants, mostly in Title/Message pairs for
 * the same situation. The situations include exceeded attempts, failed identity validation,
 * timeout, a wrong code or wrong answers, a new app version, no connection, the password policy,
 * failed sync, delegated-user login, and authentication and registration errors.
 */
namespace BilleteraMovil.Helpers
{
	/// <summary>
	/// Sealed with a private constructor, so it can be neither derived from nor instantiated; const
	/// members are implicitly static and are read as GlobalLiteral.Name.
	/// </summary>
	public sealed class GlobalLiteral
	{
		private GlobalLiteral() { }

		public const string TitleMessageAttemps = "Intentos permitidos superado";
		/// <summary>
		/// Several messages repeat the same in-person contact text rather than sharing one
		/// constant, so editing that text means changing each message that contains it.
		/// </summary>
		public const string MessageAttemps = "Validación no exitosa, superaste los intentos permitidos. Inténtalo en 24 hrs. o acércate a las sedes Solvitor: Av. 12, Calle 45, Centro, Norte y/o Occidente";

		public const string TitleErrorValidationIdentity = "Validación no exitosa.";
		public const string MessageErrorValidationIdentity = "Algunos de los datos que ingresaste no son correctos. Te recomendamos intentarlo nuevamente o dirígete a las sedes: Av. 12, Calle 45, Centro, Norte y/o Occidente.";

		public const string TitleTimeUp = "Tiempo de espera agotado";
		/// <summary>
		/// The three-minute limit exists here only as text; a string constant cannot feed a timer,
		/// so changing the real timeout leaves this message unchanged.
		/// </summary>
		public const string MessageTimeUp = "El tiempo de espera se agotó.  Te recomendamos realizar el proceso nuevamente, recuerda que tienes máximo 3 minutos para hacerlo.";

		public const string TitleBadOTP = "Código ingresado no es correcto";
		public const string MessageBadOTP = "Ingresaste el código incorrecto. Te recomendamos intentarlo nuevamente o dirígete a nuestras sedes Solvitor: Av. 12, Calle 45, Centro, Norte y/o Occidente.";

		public const string TitleBadAnswer = "Respuesta incorrecta";
		public const string MessageBadAnswer = "Algunas de las respuestas no son correctas. Inténtalo nuevamente o acércate a nuestras sedes Solvitor: Av. 12, Calle 45, Centro, Norte y/o Occidente.";

		public const string TitleMessageNewVersion = "Nueva versión de billetera disponible";
		public const string MessageNewVersion = "Ya está disponible la nueva versión de la Billetera Solvitor. Por favor dirígete a la tienda para actualizarla.";

		public const string TitleMessageNoInternetAccess = "Sin conexión a Internet";
		public const string MessageNoInternetAccess = "Parece que tienes problemas de conexión. Verifica que tu conexión a internet está activa e inténtalo de nuevo.";

		public const string TitleMessageSecurityPolitics = "Politicas de Seguridad";
		/// <summary>
		/// The password rules stated here (6 to 25 characters, upper and lower case, a special
		/// character) are only described; nothing in this class checks them, so the text has to be
		/// kept in step with the real validation by hand.
		/// </summary>
		public const string MessageSecurityPolitics = "Password incorrecto. Debe tener entre 6 y 25 caracteres, al menos una letra mayúscula, al menos una letra minúscula, al menos un  carácter especial y caracteres alfanuméricos..";

		public const string TitleMessageNotSynchronizationOwnerTables = "Operación inconclusa";
		public const string MessageNotSynchronizationOwnerTables = "No fue posible sincronizar los datos del servidor. Inténtalo nuevamente.";

		/// <summary>
		/// This is the only message without a matching Title constant.
		/// </summary>
		public const string MessageExceptionWithoutConnection = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";

		public const string TitleMessageDelegatedUser = "Usuario delegado no permitido";
		public const string MessageDelegatedUser = "No se permite el inicio de sesión como usuario delegado. Por favor hacer el ingreso con cuenta persona.";

		public const string TitleMessageBadAuthetication = "Error de eutenticación";
		public const string MessageBadAuthetication = "¡Error! Se ha identificado una falla al intentar autenticar el usuario";

		public const string TitleMessageBadRegisterUser = "Error de registro de usuario";
		public const string MessageBadRegisterUser = "¡Error! Se ha identificado una falla al intentar registrar el usuario";

		public const string TitleMessageNotSupportDatacredito = "No soporta datacredito";
		public const string MessageNotSupportDatacredito = "Algunos datos no son correctos. Si no logras validar correctamente tus datos o tu documento es permiso por protección temporal, dirígete a las sedes: Av. 12, Calle 45, Centro, Norte y/o Occidente.";

	}
}
