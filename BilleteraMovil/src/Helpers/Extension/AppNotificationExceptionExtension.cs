namespace BilleteraMovil.Helpers.Extension
{
    using System;

    using BilleteraMovil.ViewModels;

    using Telnotor.AppMovil.CoreWallet.Models.DataServices;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;

    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// AppNotificationExceptionExtension class
    /// </summary>
    public static class AppNotificationExceptionExtension
    {
        /// <summary>
        /// HandleException method
        /// </summary>
        /// <param name="exception">exception parameter</param>
        public static void HandleException(this AppNotificationException exception)
        {
            // The notice work is queued on the main thread, so this method returns before it runs.
            Device.BeginInvokeOnMainThread(async () =>
           {
               await BaseViewModel.TraceException(exception, true, null, true, null);
           });
        }

        /// <summary>
        /// SendExceptionWithConditionalContain method
        /// </summary>
        /// <param name="appException">Exception to treat</param>
        /// <param name="strConditional">Condition to evalue message</param>
        /// <param name="strContaingMessage">Message to sending to user when condition is berified</param>
        /// <param name="isPopToRoot">Send navigation to landing</param>
        public static void SendExceptionWithConditionalContain(AppNotificationException appException, string errorDetailContains, string errorDetailContainsReplace = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", bool isPopToRoot = false)
        {
            // DatabaseMessage is replaced only when an inner exception exists and its message or
            // DatabaseMessage contains strConditional. Otherwise the original text is shown.
            // strConditional must not be null, and an empty one matches every message.
            if (appException?.InnerException != null && (appException.InnerException.Message.Contains(errorDetailContains) || appException.DatabaseMessage.Contains(errorDetailContains)))
            {
                appException.DatabaseMessage = errorDetailContainsReplace;
            }

            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    // The navigation stack is popped before the notice is traced, so the notice
                    // appears over the start screen.
                    if (isPopToRoot)
                    {
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                    }

                    await BaseViewModel.TraceException(appException, true, null, true, null);
                });
        }

        /// <summary>
        /// SendExceptionPinTransaction method
        /// </summary>
        /// <param name="appException">Exception to treat</param>
        public static void SendExceptionPinTransaction(AppNotificationException appException)
        {
            // Preferences.Get returns 0 when the key was never written, so the first failed PIN
            // stores 1. The count survives app restarts, and this method only increments it.
            Preferences.Set("KWP_Uses", Preferences.Get("KWP_Uses", 0) + 1);
            HandleException(appException);
        }

        /// <summary>
        /// ThrowAppNotificationException
        /// </summary>
        /// <param name="responseCode">responseCode value</param>
        /// <param name="additionalRspData">additionalRspData value</param>
        /// <param name="messageErrorParam">messageErrorParam value</param>
        /// <param name="source">source value</param>
        /// <returns>AppNotificationException object</returns>
        public static AppNotificationException ThrowAppNotificationExceptionAdditionalRsp(string responseCode, string additionalRspData, string messageErrorParam, string source)
        {
            var message = string.Empty;

            if (!string.IsNullOrEmpty(additionalRspData))
            {
                // When extra data is present, code "00" keeps the caller's messageErrorParam. Any
                // other code builds the declined text with the data lower-cased, so "Saldo"
                // becomes "saldo".
                message = responseCode == "00"
                    ? messageErrorParam
                    : "Transacción declinada: " + additionalRspData.ToLower() + ". Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            }
            else
            {
                message = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            }

            // The same text is passed both as the inner exception's message and as the last
            // argument.
            return new AppNotificationException("Transacción declinada", new Exception(message), source, message);
        }

        /// <summary>
        /// AppNotificationException method
        /// </summary>
        /// <param name="additionalRspData">additionalRspData value</param>
        /// <param name="source">source value</param>
        /// <returns>AppNotificationException</returns>
        public static AppNotificationException ThrowAppNotificationExceptionAdditionalRsp(this string additionalRspData, string source)
        {
            var message = string.Empty;

            // Null and empty response data both fall back to the generic declined text.
            if (!string.IsNullOrEmpty(additionalRspData))
            {
                message = "Transacción declinada: " + additionalRspData.ToLower() + ". Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            }
            else
            {
                message = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            }

            return new AppNotificationException("Transacción declinada", new Exception(message), source, message);
        }

        /// <summary>
        /// ThrowAppNotificationException method
        /// </summary>
        /// <param name="source">Metodo Origen Error</param>
        public static AppNotificationException ThrowAppNotificationExceptionTransaction(string source, Transaction httpResponseService = null)
        {
            string message;
            if (httpResponseService != null)
            {
                // Code "25" gets the timed-out text, and AdditionalRspData is not used.
                if (httpResponseService.ResponseCode == "25")
                {
                    message = "El tiempo de espera se agotó.  Te recomendamos realizar el proceso nuevamente, recuerda que tienes máximo 3 minutos para hacerlo.";
                }
                else
                {
                    message = "Transacción declinada." + httpResponseService.AdditionalRspData +
                              " .Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                }
            }
            else
            {
                // Without a response object, the generic declined text is used whatever the
                // source.
                message = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            }
            return new AppNotificationException("Transacción declinada", new Exception(message), source, message);

        }
    }
}
