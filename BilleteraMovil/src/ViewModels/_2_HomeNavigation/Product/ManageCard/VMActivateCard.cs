/*
 * Drives card activation with a new PIN confirmed by an OTP. SendPinCommand runs SendPin, which
 * validates the PIN pair, shows a loading popup and derives a working key from the PIN. It then
 * hands CallTokenOtp a command that later calls CardActivation with the entered OTP digits.
 * CardActivation sends card number, expiry date, PIN, working key and OTP text to the activation
 * service. A "00" response leads to the summary page. Every failure in either step goes through
 * SendException, which bumps a stored counter and reports the error on the main thread.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Resources;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Resources.Img;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    /// <summary>
    ///     VMActivateCard
    /// </summary>
    public class VMActivateCard : BaseCardViewModel
    {
        #region Private

        /// <summary>
        /// SendPin
        /// </summary>
        /// <returns></returns>
        private async Task SendPin()
        {
            string? workingKey;
            try
            {
                // Validation runs before the loading popup appears, so a rejected input never
                // leaves a popup open.
                if (!CheckMandatoryFields())
                    return;

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // The working key is computed once here and captured by the callback below, which
                // is why it can be used later with the null-forgiving operator.
                workingKey = await GetWorkingPin(CardPin.Pin);

                // The callback receives the entered OTP as a list of characters. Activation
                // happens only when this command executes, since SendPin returns after handing it
                // over.
                SuccesCommandPinOtp = new Command<IList<char>>(async enteredPin =>
                {
                    await CardActivation(enteredPin, workingKey!);
                });

                await CallTokenOtp(SuccesCommandPinOtp);
            }
            catch (AppNotificationException ex)
            {
                SendException(appNotificationException: ex);
            }
            catch (Exception ex)
            {
                SendException(exception: ex);
            }
        }

        /// <summary>
        /// CardActivation
        /// </summary>
        /// <param name="enteredPin"></param>
        /// <returns></returns>
        private async Task CardActivation(IList<char> enteredPin, string workingKey)
        {
            try
            {
                // EnteredPin is stored before the service call, which sends EnteredPinText as the
                // OTP value.
                EnteredPin = enteredPin;

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                var responseCardActivation = await UtilitiesCoreWallet.CardActivationWithPINAssignmentAndOTPValidation(App.CardNumber, App.CardExpiryDate, CardPin.Pin, workingKey, EnteredPinText!);

                // Only the code "00" counts as success. Any other code throws
                // AppNotificationException with the service's AdditionalRspData, which the catch
                // below passes to SendException.
                if (responseCardActivation.ResponseCode == "00")
                {
                    // The loading popup is closed explicitly only on this success path, before
                    // navigating.
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.ActivateCardSummary);
                }
                else
                    throw new AppNotificationException(responseCardActivation.AdditionalRspData);
            }
            catch (AppNotificationException ex)
            {
                SendException(appNotificationException: ex);
            }
            catch (Exception ex)
            {
                SendException(exception: ex);
            }
        }

        /// <summary>
        /// SendException
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="appNotificationException"></param>
        private void SendException(Exception? exception = null, AppNotificationException? appNotificationException = null)
        {
            // A counter stored under "KWP_Uses" is read with a default of 0 and incremented on
            // every failure, so the first failure stores 1.
            Xamarin.Essentials.Preferences.Set("KWP_Uses", Xamarin.Essentials.Preferences.Get("KWP_Uses", 0) + 1);

            // A general exception is wrapped with fixed context and user messages. If both
            // arguments are given, this wrapper replaces the passed AppNotificationException.
            if (exception is not null)
                appNotificationException = new AppNotificationException(exception.Message, exception, "VMActivateCard() => CardActivation();", "Ha ocurrido un error al activar la tarjeta.", "Han surgido fallas al intentar activar la cuenta");

            // Tracing is queued to the main thread because it shows a message in the app;
            // SendException returns without waiting for it.
            Device.BeginInvokeOnMainThread(async () =>
              {
                  await TraceException(appNotificationException!, showMessageInApp: true);
              });

        }

        /// <summary>
        /// CheckMandatoryFields
        /// </summary>
        /// <returns></returns>
        private bool CheckMandatoryFields()
        {
            // Checks run in order: empty PIN, then empty confirmation, then mismatch. Only the
            // first failure shows a warning.
            if (string.IsNullOrEmpty(CardPin.Pin))
            {
                ShowMessageInApp("Es necesario ingresar la nueva clave.", TypesMessage.Warning, "Advertecia");
                return false;
            }

            if (string.IsNullOrEmpty(CardPin.PinConfirm))
            {
                ShowMessageInApp("Es necesario ingresar la nueva clave de confirmación.", TypesMessage.Warning, "Advertecia");
                return false;
            }

            // The comparison is an exact, case-sensitive string match.
            if (CardPin.Pin != CardPin.PinConfirm)
            {
                ShowMessageInApp("Las claves deben coincidir.", TypesMessage.Warning, "Advertecia");
                return false;
            }

            return true;
        }

        #endregion

        #region Public

        /// <summary>
        /// VMActivateCard
        /// </summary>
        public VMActivateCard()
        {
            // The command wraps SendPin in an async lambda so its task is awaited inside the
            // command's handler.
            SendPinCommand = new Command(async () => await SendPin());
        }

        #endregion
    }
}
