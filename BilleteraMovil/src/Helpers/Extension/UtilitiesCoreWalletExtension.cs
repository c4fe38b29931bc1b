/*
 * Sends core wallet requests and turns failures into app notification exceptions. Both transaction
 * methods serialize the request's DataServices to JSON, send it through TelnotorHttpClient with
 * the shared retry count and cast the reply to Transaction, then differ in how they judge success.
 * ControlExceptionWithIdMessageValidation maps numeric error messages to texts stored in the local
 * database, and CallControlLoadingPopUp shows the loading popup.
 */
namespace BilleteraMovil.Helpers.Extension
{
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Models.DataServices;
    using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
    using Telnotor.AppMovil.CoreWallet.Services.WebServices;
    using Telnotor.Net.Mobile.Wallet.Core.DataAccess;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// Utilities core wallet extension.
    /// </summary>
    public static class UtilitiesCoreWalletExtension
    {
        /// <summary>
        /// Generics the response transaction.
        /// </summary>
        /// <returns>The response transaction.</returns>
        /// <param name="dataServiceSettings">Data service settings.</param>
        /// <param name="source">Source.</param>
        public static async Task<Transaction> GenericResponseTransaction(this DataServiceSettings dataServiceSettings, string source)
        {
            string datosSerializados = TaskNewtonsoft.SerializarObjetoAJSON(dataServiceSettings.DataServices);
            // The reply is cast with as, so a reply of another type becomes null and the
            // ResponseCode read below throws.
            var respuesta = await TelnotorHttpClient.HttpResponse(ServiceType.CoreWallet, dataServiceSettings, datosSerializados, Utilities.CoreWallet.UtilitiesCoreWallet.NumberOfRetries) as Transaction;

            // Only response code 00 counts as success; any other code throws an exception built
            // from AdditionalRspData and source.
            if (respuesta.ResponseCode.Equals("00"))
            {
                return respuesta;
            }
            else
            {
                throw AppNotificationExceptionExtension.ThrowAppNotificationExceptionAdditionalRsp(respuesta.AdditionalRspData, source);
            }
        }

        /// <summary>
        /// Generics the response transaction.
        /// </summary>
        /// <returns>The response transaction.</returns>
        /// <param name="dataServiceSettings">Data service settings.</param>
        /// <param name="source">Source.</param>
        public static async Task<Transaction> GenericResponsePinTransaction(this DataServiceSettings dataServiceSettings, string source)
        {
            string datosSerializados = TaskNewtonsoft.SerializarObjetoAJSON(dataServiceSettings.DataServices);
            var respuesta = await TelnotorHttpClient.HttpResponse(ServiceType.CoreWallet, dataServiceSettings, datosSerializados, Utilities.CoreWallet.UtilitiesCoreWallet.NumberOfRetries) as Transaction;

            // Code 96 clears the stored KEK preference before the reply is judged.
            if (respuesta.ResponseCode == "96")
            {
                Preferences.Set("KEK", null);
            }

            // Here success depends only on AdditionalRspData being non-empty, whatever the
            // response code, so a 96 reply that carries data is still returned.
            if (!string.IsNullOrEmpty(respuesta.AdditionalRspData))
            {
                return respuesta;
            }
            else
            {
                throw AppNotificationExceptionExtension.ThrowAppNotificationExceptionAdditionalRsp(respuesta.AdditionalRspData, source);
            }
        }

        public static AppNotificationException ControlExceptionWithIdMessageValidation(this Exception exception, string source, string dbMessage = "")
        {
            int idMessage;
            // The inner exception's message is tried first as a numeric id, then the outer one;
            // Int32.TryParse accepts surrounding spaces and leading zeros, so " 042" becomes id 42
            // and is looked up as "42".
            bool result = Int32.TryParse(exception?.InnerException?.Message, out idMessage);

            if (!result)
            {
                result = Int32.TryParse(exception?.Message, out idMessage);
            }

            if (result)
            {
                try
                {
                    // The lookup uses the EsCo language; a stored non-empty text becomes the user
                    // message, otherwise dbMessage is used.
                    var notification = App.BDSQLite.SelectNotificationMessage(idMessage.ToString(), Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.TypeLanguage.EsCo);

                    if (notification != null && !string.IsNullOrEmpty(notification.Text))
                    {
                        return new AppNotificationException(exception.Message, exception, source, notification.Text);
                    }
                    else
                    {
                        return new AppNotificationException(exception?.Message, exception, source, dbMessage);
                    }
                }
                catch (Exception exNotification)
                {
                    // If the lookup itself fails, the returned exception wraps the database error
                    // in place of the original exception.
                    return new AppNotificationException(exNotification.Message, exNotification, source, dbMessage);
                }
            }
            else
            {
                return new AppNotificationException(exception?.Message, exception, source, dbMessage);
            }
        }

        public static async Task CallControlLoadingPopUp(string text = "Cargando...")
        {
            await AdministratorPopUpNavegation.Instance.CallControlLoadingPopUp(Color.FromHex("#ff6600"), text);
        }
    }
}
