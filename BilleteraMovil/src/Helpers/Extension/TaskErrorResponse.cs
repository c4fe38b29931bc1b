/*
 * Turns the exception held by a faulted task into a Spanish user message and shows it.
 * ShowErrorTaskResponse works on the main thread: it closes the loading popup, pops the current
 * page and shows a toast built by ShowErrorTaskResponseSms. ManageErroResponseTask shows an in-app
 * message picked in the same order, but without the replacement rules.
 */
namespace BilleteraMovil.Helpers.Extension
{
    using BilleteraMovil.ViewModels;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Task error response.
    /// </summary>
    public static class TaskErrorResponse
    {
        /// <summary>
        /// Shows the error task response.
        /// </summary>
        /// <param name="responseTask">Task.</param>
        public static void ShowErrorTaskResponse(this Task responseTask)
        {
            string mensaje = string.Empty;
            // All UI steps run inside the main-thread callback in this order; the page pop is not
            // awaited, so the toast is requested right after the pop starts.
            Device.BeginInvokeOnMainThread(() =>
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                Application.Current.MainPage.Navigation.PopAsync();
                mensaje = ShowErrorTaskResponseSms(responseTask);
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", mensaje, TypesMessage.Info);
            });
        }

        /// <summary>
        /// Shows the error task response sms.
        /// </summary>
        /// <returns>The error task response sms.</returns>
        /// <param name="responseTask">Response task.</param>
        public static string ShowErrorTaskResponseSms(this Task responseTask)
        {
            // A task with no exception yields an empty string. Otherwise the server-incident text
            // wins, then the message one level inside the first inner exception, then that inner
            // exception's own message.
            string mensaje = string.Empty;
            if (responseTask.Exception != null)
            {
                var innerException = responseTask.Exception.InnerExceptions?.FirstOrDefault();

                if (responseTask.Exception.Message.Contains("Incidencias con el servidor"))
                {
                    mensaje = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                }
                else if(innerException?.InnerException != null)
                {
                    mensaje = innerException.InnerException?.Message;
                }
                else
                {
                    mensaje = innerException?.Message;
                }

                if (!string.IsNullOrEmpty(mensaje))
                {
                    // Authorization denials and null-reference texts are not shown as they are;
                    // they, and any empty result, become the generic service message.
                    if (mensaje.Contains("Solicitud denegada. Acceso no autorizado") ||
                        mensaje.Contains("Object reference not set to an instance of an object"))
                    {
                        mensaje = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                    }
                }

                if (string.IsNullOrEmpty(mensaje))
                {
                    mensaje = $"Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                }
            }
            return mensaje;
        }

        /// <summary>
        /// Manages the errorResponseTask.
        /// </summary>
        /// <param name="responseTask">Task.</param>
        public static void ManageErroResponseTask(Task responseTask)
        {
            // Works even for a null task. The order of choice matches ShowErrorTaskResponseSms,
            // but the raw message is shown even when it is empty or null.
            var innerException = responseTask?.Exception?.InnerExceptions?.FirstOrDefault();
            if (responseTask?.Exception != null && responseTask.Exception.Message.Contains("Incidencias con el servidor"))
            {
                BaseViewModel.ShowMessageInApp("Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", TypesMessage.Info, "Error");
            }
            else if (innerException?.InnerException != null)
            {
                BaseViewModel.ShowMessageInApp(innerException?.InnerException?.Message, TypesMessage.Info, "Error");
            }
            else
            {
                BaseViewModel.ShowMessageInApp(innerException?.Message, TypesMessage.Info, "Error");
            }
        }
    }
}
