/*
 * Runs the card PIN change. The command built in the constructor calls SendPin, which validates
 * the current, new and confirmation PINs, shows a loading pop-up, derives working values for the
 * current and new PIN, closes the page and sends the change through
 * UtilitiesCoreWallet.CardPINChange. ManageResponse then either navigates to the PIN change
 * summary or throws an AppNotificationException that SendPin's own catch reports. CardPin,
 * GetWorkingPin and SendPinCommand come from BaseCardViewModel.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using Xamarin.Essentials;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    /// <summary>
    ///     VMPinChange
    /// </summary>
    public class VMPinChange : BaseCardViewModel
    {
        #region Private

        /// <summary>
        /// SendPin
        /// </summary>
        /// <returns></returns>
        private async Task SendPin()
        {
            string messageError = string.Empty;

            try
            {
                // A validation failure shows a warning toast with the first failing rule's message
                // and returns before any loading pop-up or network call.
                if (!CheckMandatoryFields(ref messageError))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", messageError, TypesMessage.Warning);
                    });

                    return;
                }

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // Both PINs are converted one after the other before the page is popped, so an
                // exception here happens while the form page is still on the navigation stack.
                string workingKeyCurrentPin = await GetWorkingPin(CardPin.CurrentPin);
                string workingKeyNewPin = await GetWorkingPin(CardPin.Pin);

                //Cerrar la página
                await App.Current.MainPage.Navigation.PopAsync();

                // The new PIN is passed both as CardPin.Pin and, in converted form, as
                // workingKeyNewPin, next to the converted current PIN.
                var response = await UtilitiesCoreWallet.CardPINChange(App.CardNumber, App.CardExpiryDate, CardPin.Pin, workingKeyCurrentPin, workingKeyNewPin);

                await ManageResponse(response);
            }
            catch (AppNotificationException ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(ex, showMessageInApp: true);
                });
            }
            catch (Exception ex)
            {
                // Any non-application exception, including one from the PIN conversion or the
                // service call, is wrapped and reported through SendExceptionPinTransaction
                // instead of TraceException.
                AppNotificationExceptionExtension.SendExceptionPinTransaction(new AppNotificationException(ex.Message,
                ex,
               "VMPinChange() => SendPin();",
               "Ha ocurrido un error al cambiar el pin de la tarjeta.",
               "Han surgido fallas al intentar cambiar el pin de la tarjeta"));
            }
        }

        /// <summary>
        /// ManageResponse
        /// </summary>
        /// <returns></returns>
        private async Task ManageResponse(Transaction response)
        {
            // Only response code "00" counts as success; any other code, including null, takes the
            // failure branch.
            if (response.ResponseCode == "00")
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.PinChangeSummary);
            }
            else
            {
                // Each rejected response increments the persisted KWP_Uses counter, starting from
                // 0 when the key is absent; two rejections, for example, leave it at 2.
                Preferences.Set("KWP_Uses", Preferences.Get("KWP_Uses", 0) + 1);

                // Thrown rather than shown here, so SendPin's AppNotificationException catch
                // traces it on the main thread with AdditionalRspData included in the user
                // message.
                throw new AppNotificationException(response.AdditionalRspData,
                    new Exception(response.AdditionalRspData),
                    $"VMPinChange() => ManageResponse();",
                    $"Ha ocurrido un error al cambiar el pin de la tarjeta: {response.AdditionalRspData}", "");
            }
        }

        /// <summary>
        /// CheckMandatoryFields
        /// </summary>
        /// <returns></returns>
        private bool CheckMandatoryFields(ref string messageError)
        {
            // Checks run in order and stop at the first failure. For example, CurrentPin "1234",
            // Pin "5678" and PinConfirm "5679" pass the emptiness checks and fail with "Las claves
            // deben coincidir.".
            if (string.IsNullOrEmpty(CardPin.CurrentPin))
            {
                messageError = "Es necesario ingresar la clave.";
                return false;
            }

            if (string.IsNullOrEmpty(CardPin.Pin))
            {
                messageError = "Es necesario ingresar la nueva clave.";
                return false;
            }

            if (string.IsNullOrEmpty(CardPin.PinConfirm))
            {
                messageError = "Es necesario ingresar la nueva clave de confirmación.";
                return false;
            }

            if (CardPin.Pin != CardPin.PinConfirm)
            {
                messageError = "Las claves deben coincidir.";
                return false;
            }

            return true;
        }

        #endregion

        #region Public

        /// <summary>
        /// VMPinChange
        /// </summary>
        public VMPinChange()
        {
            // Wraps the async SendPin so the view can bind SendPinCommand; exceptions are handled
            // inside SendPin.
            SendPinCommand = new Command(async () => await SendPin());
        }

        #endregion
    }
}
