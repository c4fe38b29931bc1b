/*
 * Generates a transaction token for the account chosen through the shared product selection and
 * shows it in a popup. The command checks that a product and an account were picked by comparing
 * their labels with the placeholder texts. It then opens the loading popup, requests the token for
 * the padded account type id and builds a TokenResponse that expires in 30 minutes. Closing the
 * token popup triggers the option survey, and errors close the loading popup and show a toast.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Interfaces.Animations;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    /// <summary>
    /// Product and account selection state comes from BaseProductViewModel; this class only adds
    /// the token command.
    /// </summary>
    public class VMPageTokenInformation : BaseProductViewModel
    {
        public Command ShowTokenGenerateDetailsCommand { get; set; }

        public VMPageTokenInformation()
        {
            // The command parameter s is ignored.
            ShowTokenGenerateDetailsCommand = new Command(async (s) =>
              {
                  await ActionEvent_ShowTransactionToken();
              });
        }

        private async Task ActionEvent_ShowTransactionToken()
        {
            await GenerateToken();
        }

        private async Task GenerateToken()
        {
            try
            {
                // Compares with placeholder texts; "Indica la cuenta" matches the text that
                // VMPageAccountRegistration.SetProductSelected writes after a product change. A
                // null SelectedProduct throws NullReferenceException, whose message the catch maps
                // to the generic service text.
                if (SelectedProduct.Equals("Indica el producto"))
                {
                    Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Es necesario seleccionar el producto origen", TypesMessage.Error));
                    return;
                }

                if (SelectedAccount.Equals("Indica la cuenta"))
                {
                    Device.BeginInvokeOnMainThread(() => AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", "Es necesario seleccionar la cuenta origen", TypesMessage.Error));
                    return;
                }

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp();

                // The account type id is padded to two digits, so 3 gives "03".
                string token = await UtilitiesCoreWallet.GenerateToken((SelectedAccountType.Id).ToString().PadLeft(2, '0'));

                if (!string.IsNullOrEmpty(token))
                {
                    TokenResponse generatedToken = new TokenResponse();
                    // Expiry is computed on the device as 30 minutes from the local time now, the
                    // same span as the countdown in VMPopUpGeneratedToken.LoadAsync.
                    generatedToken.GmtExpiresAt = DateTime.Now.AddMinutes(30);
                    generatedToken.ExpirationMinutes = 30;
                    generatedToken.Token = token;

                    await CallControlTokenPopUp(generatedToken, SelectedAccountType);
                }
                else
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Se han presentado problemas con el servidor al generar el token. Inténtelo nuevamente en unos minutos.", TypesMessage.Warning);
                }
            }
            catch (Exception Exception)
            {
                // The loading popup is closed first on every failure.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                string exceptionString = Exception.Message;

                // Aggregate and null-reference messages are replaced with a generic service
                // message; any other exception text is shown as it is.
                if (exceptionString.Contains("One or more errors occurred.") || exceptionString.Contains("Object reference not set to an instance of an object"))
                {
                    exceptionString = "Nuestro servicio está experimentando un problema en este momento. Estamos trabajando en ello y esperamos restaurar la funcionalidad en breve. Disculpa las molestias.";
                }

                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Error", exceptionString, TypesMessage.Error);
            }
        }

        private async Task CallControlTokenPopUp(TokenResponse tokenResponse, Item selectedAccountType)
        {
            // The popup receives the token and account type, slides in and out from the bottom,
            // and closes on a background tap.
            PopUpGeneratedToken tokenPopup = new PopUpGeneratedToken(tokenResponse, selectedAccountType);
            ScaleAnimation popUpAnimations = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom,
                EasingIn = Easing.BounceIn,
                EasingOut = Easing.CubicOut
            };

            tokenPopup.Animation = popUpAnimations;
            tokenPopup.CloseWhenBackgroundIsClicked = true;
            // Subscribing to Disappearing makes the survey appear however the popup is dismissed.
            tokenPopup.Disappearing += PagePopUpToken_Disappearing;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(tokenPopup);
            // The warning toast is raised only after the popup push has completed.
            AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("Advertencia", "Hemos enviado el token a los datos de contacto registrados. El monto máximo de retiro y/o compra está sujeto a políticas de Solvitor.", TypesMessage.Warning);
        }

        /// <summary>
        /// Declared async void because it is an event handler.
        /// </summary>
        private async void PagePopUpToken_Disappearing(object sender, EventArgs e)
        {
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
