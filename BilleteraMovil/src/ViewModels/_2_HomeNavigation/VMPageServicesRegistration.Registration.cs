/*
 * Registers a public-service bill in the user's name in two steps that share AccountRegistration.
 * SendRegistrationCode checks the selections and text fields, opens the loading popup and keeps a
 * generated OTP token in AccountRegistration.TokenOTP. ListenToCodeEntered hooks the OTP keypad so
 * the typed code reaches RegisterServiceWithCode, which compares it with that token, attaches the
 * user's document, registers the account and opens the registered services. Exceptions in either
 * step go through one tracing helper with a step-specific message.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Controls.ValidaciónOTP;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public partial class VMPageServicesRegistration
    {
        /// <summary>
        /// Starts as an empty object, so bindings and CheckMandatoryFields have something to read
        /// before the user types.
        /// </summary>
        private AccountRegistration _accountRegistration = new AccountRegistration();

        /// <summary>
        /// Número de referencia y alias de la factura a inscribir
        /// </summary>
        public AccountRegistration AccountRegistration
        {
            get => _accountRegistration;
            set
            {
                _accountRegistration = value;
                OnPropertyChanged(nameof(AccountRegistration));
            }
        }

        /// <summary>
        /// Valida los datos obligatorios y pide el código OTP que confirma la inscripción
        /// </summary>
        private async Task<bool> SendRegistrationCode()
        {
            // Gets the first missing-field message, or null when all four checks pass; with a
            // message only a warning toast appears and no code is generated.
            string messageError = CheckMandatoryFields();
            if (messageError != null)
            {
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", messageError, TypesMessage.Warning);
                return false;
            }

            try
            {
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp();
                AccountRegistration.TokenOTP = await UtilitiesCoreWallet.GenerateTokenOTP(null, null, true) as string;
                // The popup closes here only when no token came back; otherwise it stays open
                // until RegisterServiceWithCode closes it after a mismatch or a successful
                // registration.
                if (string.IsNullOrEmpty(AccountRegistration.TokenOTP))
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                // A non-string result becomes null through the as cast, so it yields false like an
                // empty token, without an exception.
                return !string.IsNullOrEmpty(AccountRegistration.TokenOTP);
            }
            catch (Exception exception)
            {
                await TraceRegistrationException(exception, "No se pudo enviar el código de validación, por favor intenta nuevamente.");
                return false;
            }
        }

        /// <summary>
        /// The selection ids start at 0 and are set only by picking from the lists, so 0 means not
        /// chosen; checks run in order and only the first gap is reported.
        /// </summary>
        private string CheckMandatoryFields()
        {
            if (_idSelectedService == 0)
                return "Es necesario seleccionar el servicio a inscribir";
            if (_idSelectedProvider == 0)
                return "Es necesario seleccionar el proveedor del servicio";
            if (string.IsNullOrEmpty(AccountRegistration.AccountNumber))
                return "Es necesario describir el número de referencia del servicio";
            if (string.IsNullOrEmpty(AccountRegistration.Nickname))
                return "Es necesario describir el alias para identificar la factura";
            return null;
        }

        /// <summary>
        /// El teclado OTP que abrió la navegación entrega el código ingresado a la inscripción
        /// </summary>
        private void ListenToCodeEntered()
        {
            // Subscribes only when the top page of the main navigation stack is the OTP keypad, so
            // it has to run after that page is pushed; each call adds one more handler.
            if (Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() is PageTecladoValidacionOTP keypad)
                keypad.EventHandler_OTPTokenEntered += async (sender, e) => await RegisterServiceWithCode(((ViewTecladoValidacionOTP)sender).OTPTokenEntered);
        }

        /// <summary>
        /// Inscribe la factura a nombre del usuario y muestra los servicios inscritos, entre ellos el nuevo
        /// </summary>
        private async Task RegisterServiceWithCode(string codeEntered)
        {
            // Exact, case-sensitive comparison with the token kept by SendRegistrationCode; on
            // mismatch the loading popup closes without being awaited and a warning toast appears.
            if (!AccountRegistration.TokenOTP.Equals(codeEntered))
            {
                _ = AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "El Token de verificación ingresado no coincide con el token enviado.", TypesMessage.Warning);
                return;
            }

            try
            {
                var user = UtilitiesCachedData.GetAuthenticatedUserProfile();
                // Sends the authenticated user's document number and type acronym, tying the bill
                // to that user.
                AccountRegistration.IdentificationDocument = new IdentificationDocument { DocumentNumber = user.DocumentNumber, AcronymDocumentType = user.AcronymDocumentType };
                // Only a true result closes the loading popup, pops the top page without animation
                // and opens the registered services.
                if (await UtilitiesCoreWallet.RegisterAccount(AccountRegistration))
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    await AppNavigationPage.PopPageAsync(false);
                    await AppNavigationPage.NavigateOnFlowPublicServices(AppNavigationPage.PageNavigateOnPublicServices.RegisteredServices);
                }
            }
            catch (Exception exception)
            {
                await TraceRegistrationException(exception, "No se pudo inscribir la factura, por favor intenta nuevamente.");
            }
        }

        /// <summary>
        /// An AppNotificationException is traced as is; any other is wrapped with its message, a
        /// location naming RegisterServiceWithCode for both callers, and the given user message.
        /// </summary>
        private static Task TraceRegistrationException(Exception exception, string message) =>
            BaseViewModel.TraceException(exception as AppNotificationException ?? new AppNotificationException(exception.Message, exception,
                $"{nameof(VMPageServicesRegistration)}() => {nameof(RegisterServiceWithCode)}();", message, "Han surgido fallas al intentar inscribir la factura"));
    }
}
