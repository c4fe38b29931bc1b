using Plugin.Connectivity;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;


namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    /// <summary>
    /// Clase que expone métodos y funciones de uso general
    /// </summary>
    public static class TasksGeneral
    {
        #region Métodos públicos

        /// <summary>
        /// Método para cerrar los pop up que estén abierto
        /// </summary>
        /// <returns>True en caso dado si se hayan pop up abiertos que se deben cerrar</returns>
        public static bool CloseOpenPopUps(IPopupNavigation popupNavigation = null)
        {
            // With no instance passed, the shared popup navigation is used, so callers can supply
            // their own IPopupNavigation instead.
            popupNavigation ??= PopupNavigation.Instance;

            if (popupNavigation.PopupStack.Any())
            {
                // The returned task is not awaited. True means closing was started, not that the
                // stack is already empty.
                popupNavigation.PopAllAsync();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Método para configurar los color del NavigationBar y el title
        /// </summary>
        /// <param name="backgroundColorHex">Color hex del color de la barBackground</param>
        /// <param name="textColorHex">Color hex del color de la barText(Title)</param>
        public static void SetBarNavigationPage(string backgroundColorHex = "#ff6600", string textColorHex = "#ffffff")
        {
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex(backgroundColorHex);
            ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.FromHex(textColorHex);
        }

        /// <summary>
        /// Método para converir el byte[] a un ImageSource
        /// </summary>
        /// <param name="ImageByteArray">Data en byte[] de la imagen</param>
        /// <returns>ImageSource de la imagen</returns>
        public static ImageSource ConvertByteArrayToImageSource(byte[] ImageByteArray)
        {
            // An empty array is treated like null. The stream factory builds a new MemoryStream
            // over the same array each time the source is read.
            if (ImageByteArray != null && ImageByteArray.Count() > 0)
                return ImageSource.FromStream(() => new MemoryStream(ImageByteArray));
            else
                return null;
        }

        /// <summary>
        /// Método para obtener el estado de red del dispositivo
        /// </summary>
        /// <returns>Estado de red del dispositivo</returns>
        public static bool GetAccesNetworkState()
        {
            bool state = CrossConnectivity.Current.IsConnected;

            return state;
        }

        /// <summary>
        /// Método que obtiene los últimos N carácteres de un string.
        /// </summary>
        /// <param name="source">Cadena original</param>
        /// <param name="numberCharactersToReturn">Número de carácteres que se deben obtener.</param>
        /// <returns>Cadena resultante.</returns>
        public static string GetLastCharacters(string source, int numberCharactersToReturn)
        {
            // Null or empty source, or negative N, returns source unchanged. N must not exceed the
            // length; e.g. ("123456789", 4) gives "6789", and N = 0 gives "".
            if (!string.IsNullOrEmpty(source) && numberCharactersToReturn >= 0)
                return source.Substring(source.Length - numberCharactersToReturn, numberCharactersToReturn);
            else
                return source;
        }

        /// <summary>
        /// Método que obtiene el Unixtime de Epoch. Se retornan los últimos 6 carácteres como resultado.
        /// </summary>
        /// <returns>string</returns>
        public static string GetUnixEpoch()
        {
            // The origin is in UTC, so subtracting it from UtcNow does not depend on the device
            // time zone.
            System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

            string result = Math.Round((System.DateTime.UtcNow - dtDateTime).TotalSeconds).ToString();

            // Keeps only the last six digits, so the value repeats every 1,000,000 seconds (about
            // 11.6 days); e.g. "1234567891" becomes "567891".
            return result.Substring(result.Length - 6); // se retornan solo los últimos N carácteres
        }

        /// <summary>
        /// Método que determina si la sesión del usuario sigue activa.
        /// </summary>
        /// <param name="sessionTimeInMilliseconds">Duración en milisegundos de la sesión.</param>
        /// <returns></returns>
        public static bool CurrentSession(int sessionTimeInMilliseconds)
        {
            // Stays 0 when no login time is stored, so the first call always reports an active
            // session.
            double currentSession = 0;

            // An empty stored value means no session has started; this call starts one by storing
            // the current time.
            if (string.IsNullOrEmpty(Helpers.Cache.Settings.CurrentLoggedIn))
            {

                // The time is written as local-time text in the current culture and parsed back
                // with it, so writing and reading must run under the same culture.
                Helpers.Cache.Settings.CurrentLoggedIn = DateTime.Now.ToString();
            }
            else
            {
                currentSession = DateTime.Now.Subtract(Convert.ToDateTime(Helpers.Cache.Settings.CurrentLoggedIn)).TotalMilliseconds;
            }

            // The limit is inclusive: with 300000 ms allowed, 300000 elapsed is active and 300001
            // is not. An expired value is not cleared here.
            return currentSession <= sessionTimeInMilliseconds;
        }

        /// <summary>
        /// Método para restaurar las variables de session INICIO_SESION
        /// </summary>
        public static void RestoreSessionVariable()
        {
            // After clearing, the next CurrentSession call starts a new session.
            Helpers.Cache.Settings.CurrentLoggedIn = string.Empty;
        }

        /// <summary>
        /// Restablece el contador de las variables de sesion
        /// </summary>
        public static void ResetSessionVariable()
        {
            // Only refreshes a running session; when none exists it does not start one, leaving
            // that to CurrentSession.
            if (!string.IsNullOrEmpty(Helpers.Cache.Settings.CurrentLoggedIn))
            {

                Helpers.Cache.Settings.CurrentLoggedIn = DateTime.Now.ToString();
            }
        }

        /// <summary>
        /// Methodo para validar si la versión almacenada localmente de un endpoint coincide con la la última versión esperada
        /// </summary>
        /// <param name="localVersion">Versión almacena localmente</param>
        /// <param name="expectedVersion">Versión esperada</param>
        /// <returns>Flag con el resultado de verificación de versiones</returns>
        public static bool ValidateLatestVersion(string localVersion, string expectedVersion)
        {
            // Ordinal, case-sensitive comparison. localVersion must not be null; a null
            // expectedVersion gives false.
            return localVersion.Equals(expectedVersion);
        }

        /// <summary>
        /// Método para generar un Guid único dado un valor
        /// </summary>
        /// <param name="data">Paramtro para la generación del Guid</param>
        /// <returns>Guid una vez generado</returns>
        public static Guid? GenerateUniqueId(string data)
        {
            Guid? hash = null;
            // Null or empty data returns null rather than a Guid.
            if (!string.IsNullOrEmpty(data))
            {
                using (MD5 md5 = MD5.Create())
                {
                    // MD5 yields 16 bytes, exactly the size of a Guid, so the same text always
                    // maps to the same Guid.
                    byte[] hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(data));

                    // The byte constructor stores the first three Guid fields little-endian, so
                    // the Guid text does not read as the hash's hex string in order.
                    hash = new Guid(hashBytes);
                }
            }

            return hash;
        }

        /// <summary>
        /// Método para validar que el campo seleccionado cumpla con una expresión regular
        /// </summary>
        /// <param name="chil">Control SfTextInputLayout</param>
        /// <param name="value">Valor del campo</param>
        /// <param name="nameField">Nombre del campo AutomationId</param>
        /// <param name="regex">Expresión regular</param>
        /// <param name="messageError">Mensaje de error si no cumple la expresión</param>
        public static void ShowErrorForFieldSyncfusionWithRegex(View chil, string value, string nameField, string regex, string messageError)
        {
            // The cast requires a SfTextInputLayout; any other view throws InvalidCastException.
            SfTextInputLayout textInputLayout = (SfTextInputLayout)chil;

            // Layouts with a different AutomationId are left untouched, so a caller can pass every
            // child and affect only the named one.
            if (textInputLayout.AutomationId == nameField)
            {
                // An empty value is an error even when the expression would match an empty string.
                if (!string.IsNullOrEmpty(value) && Regex.IsMatch(value, regex))
                {
                    textInputLayout.HasError = false;
                }
                else
                {
                    textInputLayout.HasError = true;
                    textInputLayout.ErrorText = messageError;
                }
            }
        }

        #endregion Métodos públicos
    }
}
