/*
 * Shows the summary of a consulted invoice and fetches the receipt data for it. GetTirilla either
 * reuses the invoice kept in App.CachedInMemoryInvoice or calls the receipt service. On a "00"
 * response, SuccessGetTirilla parses the pipe-and-colon ticket text with GetTicketFormat, formats
 * its amount, caches the invoice and navigates to the invoice detail page. Failures close the
 * loading popup and are traced, and a failure in GetTirilla itself also returns the navigation
 * stack to its root.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static BilleteraMovil.Helpers.AppNavigationPage;
using static BilleteraMovil.Helpers.Extension.AppNotificationExceptionExtension;
using static BilleteraMovil.Helpers.Extension.TaskErrorResponse;
using static BilleteraMovil.Helpers.Utilities.CoreWallet.UtilitiesCoreWallet;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices
{
    public class VMPageSummaryInvoice : NotifyChangeInProperty
    {
        #region Properties

        /// <summary>
        /// Backing value of invoice; setting this property directly skips the change notification
        /// that invoice raises.
        /// </summary>
        public Invoice _invoice { get; set; }

        public Invoice invoice
        {
            get => _invoice;
            set
            {
                _invoice = value;

                OnPropertyChanged("invoice");
            }
        }

        public ICommand TapGestureRecognizer_GetTirilla
        {
            // Each read of this property returns a new Command wrapping GetTirilla.
            get => new Command(async () => await GetTirilla());
        }

        #endregion

        public VMPageSummaryInvoice(Invoice invoice) => this.invoice = invoice;

        #region Functions, Task, Methods

        /// <summary>
        /// Consulta los datos de tirilla para el pago de factura
        /// </summary>
        public async Task GetTirilla()
        {
            try
            {
                // Once a receipt has been parsed, the cached invoice is shown instead of calling
                // the service again; it is the cached object, not the one given to the
                // constructor, that is passed on.
                if (App.CachedInMemoryInvoice is null)
                {
                    // Unwrap turns the async continuation's Task<Task> into one task, so this
                    // await also waits for SuccessGetTirilla rather than finishing when the
                    // continuation merely starts.
                    await UtilitiesCoreWallet.GetTirilla(invoice).ContinueWith(async (Task<Transaction> responseTaskGetTirilla) =>
                    {
                        if (responseTaskGetTirilla.Status == TaskStatus.Faulted && responseTaskGetTirilla.Exception != null)
                        {
                            responseTaskGetTirilla.ShowErrorTaskResponse();
                            return;
                        }

                        await SuccessGetTirilla(responseTaskGetTirilla);
                    }).Unwrap();

                    return;
                }

                await NavigateOnFlowPublicServices(PageNavigateOnPublicServices.InvoiceDetail, App.CachedInMemoryInvoice);
            }
            catch (Exception AppException)
            {
                // The close is started but not awaited, so building the error report does not wait
                // for it.
                _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                string errorDetail = $"Han surgido fallas al mostrar resumen del pago de factura, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";

                // Replaces the detail with a service-outage message when the error text holds the
                // default AggregateException message.
                if (AppException.Message.Contains("One or more errors occurred")) { errorDetail = $"Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias."; }

                AppNotificationException appException = new AppNotificationException
                    (
                        AppException.Message,
                        AppException,
                        $"VMPagePayServices() => ActionEvent_CheckInvoice();",
                        errorDetail,
                        $"Han surgido fallas al intentar mostrar resumen del pago de factura"
                    );
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync(true);
                    await BaseViewModel.TraceException(appException);
                });
            }
        }

        private async Task SuccessGetTirilla(Task<Transaction> responseTaskGetTirilla)
        {
            var transaction = await responseTaskGetTirilla;

            // Any other response code, or a null transaction, ends here with no message.
            if (transaction != null && transaction.ResponseCode.Equals("00"))
            {
                // The ticket work runs on the main thread in its own try/catch, because exceptions
                // thrown inside this posted lambda do not reach GetTirilla's catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (_invoice != null)
                        {
                            invoice.Ticket = GetTicketFormat('|', ':', transaction?.Ticket);

                            if (!string.IsNullOrEmpty(invoice.Ticket.Valor))
                            {
                                // Re-renders the amount as US-style currency with no decimals, so
                                // "150000" becomes "$150,000"; decimal.Parse uses the current
                                // culture, and a value it cannot read throws into the catch below.
                                invoice.Ticket.Valor = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(invoice.Ticket.Valor));
                            }

                            // Caching here makes the next GetTirilla call skip the service and
                            // navigate straight away.
                            App.CachedInMemoryInvoice = invoice;

                            await NavigateOnFlowPublicServices(PageNavigateOnPublicServices.InvoiceDetail, invoice);
                        }
                    }
                    catch (Exception AppException)
                    {
                        _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                        await BaseViewModel.TraceException(new AppNotificationException
                            (
                                AppException.Message,
                                AppException,
                                $"VMPageSummaryInvoice() => SuccessGetTirilla();",
                                $"Han surgido fallas al mostrar resumen del pago de factura, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                                $"Han surgido fallas al intentar mostrar resumen del pago de factura"
                            ));
                    }
                });
            }
        }

        /// <summary>
        /// Splits stInf into segments at splitValue1, then splits each segment into key and value
        /// at splitValue2, removing tabs and line breaks from the key. Keys match case-sensitively,
        /// and unknown ones are ignored. A null stInf throws NullReferenceException, and a known
        /// key with no separator throws IndexOutOfRangeException; from SuccessGetTirilla, both
        /// reach its catch.
        /// </summary>
        private static TicketModel GetTicketFormat(char splitValue1, char splitValue2, string stInf)
        {
            TicketModel ticket = new TicketModel();

            string[] arregloPri = stInf.Split(splitValue1);

            foreach (var item in arregloPri)
            {
                var data = item.Split(splitValue2);
                var param = data[0].Trim().Replace("\t", "").Replace("\r", "").Replace("\n", "");
                switch (param)
                {
                    case "encabezado":
                        ticket.Encabezado = data[1].Trim();
                        break;
                    case "titulo":
                        ticket.Titulo = data[1].Trim();
                        break;
                    case "fecha":
                        ticket.Fecha = data[1].Trim();
                        break;
                    case "hora":
                        // The time contains the separator itself, so it is rebuilt from three
                        // pieces: "hora: 10:15:30" splits into "hora", " 10", "15" and "30" and
                        // gives "10:15:30". A time with fewer than three pieces throws.
                        ticket.Hora = data[1].Trim() + ":" + data[2].Trim() + ":" + data[3].Trim();
                        break;
                    case "terminal":
                        ticket.Terminal = data[1].Trim();
                        break;
                    case "codigoconvenio":
                        ticket.Codigoconvenio = data[1].Trim();
                        break;
                    case "referencia1":
                        ticket.Referencia1 = data[1].Trim();
                        break;
                    case "referencia2":
                        ticket.Referencia2 = data[1].Trim();
                        break;
                    case "valor":
                        ticket.Valor = data[1].Trim();
                        break;
                    case "transaccion":
                        ticket.Transaccion = data[1].Trim();
                        break;
                    default:
                        break;
                }
            }

            return ticket;
        }

        #endregion
    }
}
