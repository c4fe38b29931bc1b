/*
 * Shows a consulted invoice that was cached as JSON in CachedData.InvoiceInformation and pays it.
 * The constructor deserializes the invoice, binds its fields, wires product and account selection
 * through ParamsSelectProduct, and reads the manual-OTP setting for the chosen service provider
 * from SQLite. The pay command first checks that a product and an account are selected, then
 * generates an OTP token. If manual OTP is enabled, it pushes a keypad page whose entry must match
 * the token before PayServices runs. Otherwise it calls PayServices directly. A successful payment
 * copies the transaction data into the shared invoice object and navigates to the invoice summary.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Device = Xamarin.Forms.Device;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using System;
using Xamarin.Forms;
using BilleteraMovil.Helpers;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using BilleteraMovil.Helpers.Extension;
using System.Globalization;
using System.Threading.Tasks;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices
{
    public class VMPageInvoiceConsulted : BaseProductViewModel
    {
        #region Variables

        /// <summary>
        /// Manual-OTP flag read from the owner configuration. The value 1 means the keypad check is
        /// required, and any other value pays directly. It is set only in the constructor.
        /// </summary>
        private readonly int isManualOTP;
        private string _selectedService, _selectedProvider;
        /// <summary>
        /// Single invoice instance that is filled by the selection callbacks, token generation and
        /// payment response, then handed to the summary page.
        /// </summary>
        private readonly Invoice _invoiceInformation;

        string _referenceNumber { get; set; }
        string _amountRecharge { get; set; }

        /// <summary>
        /// Backs isAmountNotZero, which is false only when the cached amount string is exactly
        /// twelve zeros.
        /// </summary>
        bool _isAmountNotZero { get; set; }

        public string SelectedService
        {
            get
            {
                return _selectedService;
            }
            set
            {
                _selectedService = value;
                OnPropertyChanged("SelectedService");
            }
        }

        public bool isAmountNotZero
        {
            get
            {
                return _isAmountNotZero;
            }
            set
            {
                _isAmountNotZero = value;
                OnPropertyChanged("isAmountNotZero");
            }
        }

        public string SelectedProvider
        {
            get
            {
                return _selectedProvider;
            }
            set
            {
                _selectedProvider = value;
                OnPropertyChanged("SelectedProvider");
            }
        }

        public string ReferenceNumber
        {
            get { return _referenceNumber; }
            set { _referenceNumber = value;
                OnPropertyChanged("ReferenceNumber");
            }

        }

        public string AmountRecharge
        {
            get { return _amountRecharge; }
            set { _amountRecharge = value;
                OnPropertyChanged("AmountRecharge");
                }
        }

        public Command Button_PayServices { get; set; }



        #endregion

        public VMPageInvoiceConsulted()
        {
            try
            {
                _invoiceInformation = new Invoice();
                _invoiceInformation = TaskNewtonsoft.DeserializarObjeto<Invoice>(CachedData.InvoiceInformation);
                if (_invoiceInformation != null)
                {
                    InitializePageInvoiceConsulted();

                    // The lookup chain matches on string forms. The selected provider id finds the
                    // authorizer row, and that row's Id finds the owner/product row holding
                    // ManualOTP.
                    OwnerServiceServiceProviderAgreementAuthorizer  servicesSubTypesServicesProviders = App.BDSQLite.GetTableInfo<OwnerServiceServiceProviderAgreementAuthorizer>().Find(sstsp => sstsp.ServiceProviderAgreementAuthorizer.ToString() == _invoiceInformation?.IdSelectedServiceProvider);
                    OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer owner = App.BDSQLite.GetTableInfo<OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer>().Find(x => x.OwnerServiceServiceProviderAgreementAuthorizer.ToString() == servicesSubTypesServicesProviders?.Id);
                    // When no owner row matches, including when the first lookup found nothing,
                    // manual OTP defaults to enabled (1).
                    if (owner != null)
                    {
                        isManualOTP = Convert.ToInt32(owner.ManualOTP);
                    }
                    else
                    {
                        isManualOTP = 1;
                    }
                }
                else
                {
                    // A missing invoice is raised as an AppNotificationException so the first
                    // catch traces it without wrapping it.
                    throw new AppNotificationException("No se pudo obtener la información del servicio.");
                }

            }
            catch (AppNotificationException exception)
            {
                // Tracing is queued on the main thread because the constructor cannot await.
                Device.BeginInvokeOnMainThread(async () => await TraceException(exception, true, null, true, null, false, false));
            }
            catch (Exception ex)
            {
                AppNotificationException appException = new AppNotificationException(ex.Message, ex,
                    "VMPageInvoiceConsulted() => VMPageInvoiceConsulted();",
                    "Han surgido fallas al intentar consultar el servicio a pagar, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                    "Han surgido fallas al intentar consultar el servicio a pagar");
                Device.BeginInvokeOnMainThread(async () => await TraceException(appException, true, null, true, null, false, false));

            }
        }

        #region Method

        private void InitializePageInvoiceConsulted()
        {

            SelectedService = _invoiceInformation?.NameSelectedServices;
            SelectedProvider = _invoiceInformation?.NameSelectedServiceProvider;
            ReferenceNumber = _invoiceInformation?.ReferenceNumber;
            // AmountPayable is a string, so the comparison below checks text. "000000000000"
            // counts as zero, while a shorter all-zero string such as "0" does not.
            AmountRecharge = _invoiceInformation?.AmountPayable.ToString();
            if (AmountRecharge == "000000000000")
            {
                isAmountNotZero = false;
            }
            else
            {
                isAmountNotZero = true;
            }

            ParamsSelectProduct = new ParamsSelectProduct()
            {
                ActionAfterCheckAccountsTypeByProductSelected = selectedAccount =>
                {
                    if (_invoiceInformation != null)
                    {
                        _invoiceInformation.IdSelectedAccount = Convert.ToInt32(selectedAccount.ProductAccountId);
                        _invoiceInformation.NameSelectedAccount = SelectedAccount;
                    }
                },
                ActionActionalSelectProduct = (product, selectedProduct) =>
                {
                    if (_invoiceInformation != null)
                    {
                        _invoiceInformation.NameSelectedProduct = selectedProduct.DescriptionElement;
                        if (product != null)
                        {
                            _invoiceInformation.IdSelectedProduct = Convert.ToInt32(product.Id);
                        }
                        _invoiceInformation.IdSelectedAccount = 0;
                        _invoiceInformation.NameSelectedAccount = string.Empty;
                    }
                },
                ActionActionalSelectAccount = (selectedAccount, selectedAccountpopup) =>
                {
                    if (_invoiceInformation != null)
                    {
                        _invoiceInformation.IdSelectedAccount = Convert.ToInt32(selectedAccount?.ProductAccountId);
                        _invoiceInformation.NameSelectedAccount = selectedAccountpopup?.UpperDescriptionElement;
                    }
                }
            };

            Button_PayServices = new Command(async () => await ActionEvent_PayServices());
        }

        private async Task ActionEvent_PayServices()
        {
            try
            {

                // Validation fails before the loading popup opens, so no popup is left to close.
                if (!CheckMandatoryFieldsPayServices())
                {

                    return;

                }
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // The account id is padded to at least two digits, so 7 becomes "07" and 123 stays
                // "123".
                Task<string> generateToken = Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.GenerateToken(_invoiceInformation.IdSelectedAccount.ToString().PadLeft(2, '0'));
                // The status is read before awaiting. Only a task that has already faulted goes to
                // ShowErrorTaskResponse. A later fault is thrown at the await in
                // SuccessGenerateToken and reaches the catch blocks below.
                if (generateToken.Status == TaskStatus.Faulted && generateToken.Exception != null)
                {
                    TaskErrorResponse.ShowErrorTaskResponse(generateToken);
                    return;
                }

                await SuccessGenerateToken(generateToken);

            }
            catch (AppNotificationException exception)
            {
                Device.BeginInvokeOnMainThread(async () => await TraceException(exception, true, null, true, null, false, false));
            }
            catch (Exception ex)
            {
                string msgException = "Han surgido fallas al realizar el pago de factura, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                // Wrapped task failures carry this aggregate message, and they get the
                // service-unavailable text in place of the generic payment error.
                if (ex.Message.Contains("One or more errors occurred"))
                {
                    msgException = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                }

                AppNotificationException appException = new AppNotificationException(ex.Message, ex,
                    "VMPageInvoiceConsulted() => PagePopUpListElement_EventHandlerSelectedAccount();",
                    msgException,
                    "Han surgido fallas al intentar seleccionar la cuenta");

                Device.BeginInvokeOnMainThread(async () => await TraceException(appException, true, null, true, null, false, false));
            }
        }

        private async Task SuccessGenerateToken(Task<string> responseTaskGenerateToken)
        {
            // The token is stored on the invoice so the keypad handler can compare the user's
            // entry with it.
            _invoiceInformation.TokenOTP = await responseTaskGenerateToken;

            if (!string.IsNullOrEmpty(_invoiceInformation.TokenOTP))
            {
                if (isManualOTP == 1) // ESTO LO QUE HACE ES QUE SI PARA EL PRODUCTO SE TIENE HABILITADA LA VALIDACIÓN OTP PARA PAGO DE SERVICIOS (ConsumersOTP - Product packets) SE TIENE QUE VERIFICAR ESTA INFO, POR LO TANTO SE DEBE HABILITAR.
                {

                    // The page is pushed without awaiting the user's input. Payment continues only
                    // from the OTPTokenEntered handler.
                    PageTecladoValidacionOTP tecladoValidacionOTP = new PageTecladoValidacionOTP();

                    tecladoValidacionOTP.EventHandler_OTPTokenEntered += async (s, e) =>
                    {
                        await PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(s);
                    };

                    await Application.Current.MainPage.Navigation.PushAsync(tecladoValidacionOTP, true);

                }
                else // SE LLAMA DIRECTAMENTE EL CONSUMO DE PAGAR SERVICIOS
                {
                    await PayServices();
                }
            }
            else
            {
                // An empty or null token closes the loading popup and shows a warning, so no
                // payment is attempted.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el token de validación. Inténtelo nuevamente en unos minutos.", TypesMessage.Warning);
            }
        }

        private bool CheckMandatoryFieldsPayServices()
        {


            // Product is checked before account, so at most one warning is shown per attempt.
            if (_invoiceInformation.IdSelectedProduct == 0)
            {
                Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", "Es necesario seleccionar el producto origen", TypesMessage.Warning));
                return false;
            }

            if (_invoiceInformation.IdSelectedAccount == 0)
            {
                Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", "Es necesario seleccionar la cuenta origen", TypesMessage.Warning));
                return false;
            }

            return true;
        }

        private async Task PageTecladoValidacionOTP_EventHandler_OTPTokenEntered(object sender)
        {
            // The sender is cast to ViewTecladoValidacionOTP. Any other sender type throws
            // InvalidCastException.
            string otpTokenEntered = ((ViewTecladoValidacionOTP)sender).OTPTokenEntered;

            // The comparison is exact and case-sensitive. On a mismatch the user stays on the
            // keypad page with a warning.
            if (_invoiceInformation == null || !_invoiceInformation.TokenOTP.Equals(otpTokenEntered))
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El Token de verificación ingresado no coincide con el token enviado.", TypesMessage.Warning);
            }
            else
            {
                await PayServices();
            }
        }

        private async Task PayServices()
        {
            try
            {
                if (_invoiceInformation != null)
                {
                    // The bound amount is written back into the invoice just before sending, so
                    // the request carries AmountRecharge's current value.
                    _invoiceInformation.AmountPayable = AmountRecharge;

                    Task<Transaction> payUtilityBills = Helpers.Utilities.CoreWallet.UtilitiesCoreWallet.PayUtilityBills(_invoiceInformation);
                    // A null task closes the popup and stops silently. A task that has already
                    // faulted shows its error instead.
                    if (payUtilityBills == null)
                    {
                        await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                        return;
                    }
                    if (payUtilityBills.Status == TaskStatus.Faulted && payUtilityBills.Exception != null)
                    {
                        TaskErrorResponse.ShowErrorTaskResponse(payUtilityBills);
                        return;
                    }

                    await SuccessPayServices(payUtilityBills);
                }
            }
            catch (AppNotificationException baseException)
            {
                await TraceException(baseException, true, null, true, null, false, false);
            }
            catch (Exception ex)
            {

                AppNotificationException appException = new AppNotificationException(ex.Message, ex,
                    "VMPageInvoiceConsulted() => PayServices();",
                    "Han surgido fallas al realizar el pago de factura, por favor intenta nuevamente. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.",
                    "¡Error! Han surgido fallas al realizar el pago de factura.");

                // The same aggregate-message check as in ActionEvent_PayServices is applied here
                // through the extension helper, which swaps in the service-unavailable text.
                AppNotificationExceptionExtension.SendExceptionWithConditionalContain(appException, "One or more errors occurred", "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.", true);
            }
        }

        private async Task SuccessPayServices(Task<Transaction> responseTaskPayServices)
        {

            Transaction response = await responseTaskPayServices;
            // A null transaction leaves the loading popup open and does not navigate.
            if (response != null)
            {
                // Closing the popup is not awaited, so the fields below are copied while it
                // closes.
                _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                _invoiceInformation.TransactionId = response.TransactionId;
                // The transmission time has no year, so parsing fills in the current year. For
                // example, "0315143005" is 15 March at 14:30:05, shown below as "15/03/… 02:30
                // PM".
                DateTime transactionDate = DateTime.ParseExact(response.TransmissionDateTime, "MMddHHmmss", new DateTimeFormatInfo());
                _invoiceInformation.TransmissionDateTime = transactionDate.ToString("dd/MM/yyyy hh:mm tt", CultureInfo.InvariantCulture);
                _invoiceInformation.SequenceNum = response.SequenceNum;
                _invoiceInformation.ReceiptNum = response.ReceiptNum;
                // Navigation is queued on the main thread with the invoice now holding transaction
                // id, date, sequence and receipt numbers.
                Device.BeginInvokeOnMainThread(() => AppNavigationPage.NavigateOnFlowPublicServices(AppNavigationPage.PageNavigateOnPublicServices.SummaryInvoice, _invoiceInformation));

            }
        }

        /// <summary>
        /// Treats the last two characters as cents and formats the rest as an en-US whole-currency
        /// amount with swapped separators. For example, "000000123456" gives 1234 and "56", then
        /// "$1,234", and finally "$1.234,56". Null or strings of up to two characters are returned
        /// unchanged. An integer part above Int32.MaxValue or with non-digits throws.
        /// </summary>
        public string FormatAmountPay(string AmountPayable)
        {

            if (AmountPayable != null)
            {
                if (AmountPayable.Length > 2)
                {
                    string entero = Convert.ToInt32(AmountPayable.Remove(AmountPayable.Length - 2)).ToString();
                    string dectimal = AmountPayable.Substring(AmountPayable.Length - 2);
                    string amountRe = String.Format(new System.Globalization.CultureInfo("en-US"), "{0:C0}", decimal.Parse(entero.ToString()));
                    return amountRe.Replace(",", ".") + "," + dectimal;
                }
            }

            return AmountPayable;
        }

        #endregion
    }
}
