/*
 * Reassigns the card PIN without asking for the current one. SendPin checks the new PIN and its
 * confirmation, derives a working key for the new PIN, and builds a command that it hands to
 * CallTokenOtp as the success callback. When that command runs with the entered OTP characters,
 * CardForget sends the reassignment with OTP validation and, on success, navigates to the
 * reassignment summary. The working key is awaited before the command is built, and the command's
 * closure captures it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Resources;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using Xamarin.Forms;
using Xamarin.Essentials;
using BilleteraMovil.Resources.Img;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    /// <summary>
    ///     VMPinChangeForget
    /// </summary>
    public class VMPinChangeForget : BaseCardViewModel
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
                // Same early exit as in the change flow: a warning toast and no loading pop-up
                // when validation fails.
                if (!CheckMandatoryFields(ref messageError))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertecia", messageError, TypesMessage.Warning);
                    });

                    return;
                }

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // The key is derived once here and reused by every later invocation of
                // SuccesCommandPinOtp.
                string workingKey = await GetWorkingPin(CardPin.Pin);

                // Replaces any earlier command, so sending the form again binds a freshly derived
                // working key.
                SuccesCommandPinOtp = new Command<IList<char>>(async enteredPin =>
                {
                    await CardForget(enteredPin, workingKey!);
                });

                await CallTokenOtp(SuccesCommandPinOtp);
            }
            catch (Exception ex)
            {
                // This single catch handles every exception, AppNotificationException included,
                // and reports it through SendExceptionPinTransaction.
                AppNotificationExceptionExtension.SendExceptionPinTransaction(new AppNotificationException(ex.Message, ex,
                    "VMPinChangeForget() => SendPin();",
                    "Ha ocurrido un error al al reasignar el pin de la tarjeta.",
                    "Han surgido fallas al intentar al reasignar el pin de la tarjeta."));
            }
        }


        /// <summary>
        /// CardForget
        /// </summary>
        /// <returns></returns>
        private async Task CardForget(IList<char> enteredPin, string workingKey)
        {
            try
            {
                // Stored before the service call because the OTP is sent as EnteredPinText, which
                // is read after this assignment.
                EnteredPin = enteredPin;

                // Shown again because this runs later, from the OTP callback, apart from the
                // loading pop-up SendPin opened.
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // CardPin.Pin is read now, when the callback runs, while workingKey is the value
                // captured when SendPin ran.
                var response = await UtilitiesCoreWallet.CardPINAssignmentWithSpecificReasonAndOTPValidation(App.CardNumber, App.CardExpiryDate, CardPin.Pin, workingKey, EnteredPinText!);

                // Success requires code "00"; unlike VMPinChange, a rejection here does not change
                // the KWP_Uses counter.
                if (response.ResponseCode == "00")
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                    await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.PinReassignmentSummary);
                }
                else
                    throw new AppNotificationException(response.AdditionalRspData, 
                        new Exception(response.AdditionalRspData),
                        "VMPinChangeForget() => CardForget();",
                        "Han surgido fallas al intentar al reasignar el pin de la tarjeta.", 
                        "");
            }
            catch (AppNotificationException ex)
            {
                // Rejected responses thrown above land here and are traced on the main thread with
                // the user message.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await TraceException(ex, showMessageInApp: true);
                });
            }
            catch (Exception ex)
            {
                AppNotificationExceptionExtension.SendExceptionPinTransaction(new AppNotificationException(ex.Message, ex,
                    "VMPinChangeForget() => CardForget();",
                    "Ha ocurrido un error al al reasignar el pin de la tarjeta.",
                    "Han surgido fallas al intentar al reasignar el pin de la tarjeta."));
            }
        }

        /// <summary>
        /// CheckMandatoryFields
        /// </summary>
        /// <returns></returns>
        private bool CheckMandatoryFields(ref string messageError)
        {
            // Checks run in order. For example, Pin "4321" with an empty PinConfirm fails with the
            // confirmation message before the equality check is reached.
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
        /// VMPinChangeForget
        /// </summary>
        public VMPinChangeForget()
        {
            // Binds SendPinCommand to SendPin; the OTP step is wired up later, inside SendPin.
            SendPinCommand = new Command(async () => await SendPin());
        }

        #endregion
    }
}
