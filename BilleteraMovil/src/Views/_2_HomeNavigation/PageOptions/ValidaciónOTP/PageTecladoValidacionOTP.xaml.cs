/*
 * Hosts the OTP keypad page: building it styles the navigation bar, closes the loading popup and
 * alerts the user that a code was sent by text message. When the keypad reports a token, the page
 * shows a processing popup and then re-raises the event to its own subscribers.
 */
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.ViewModels;
using System;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TypesMessage = Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TypesMessage;


namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.ValidaciónOTP
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTecladoValidacionOTP : ContentPage
    {
        /// <summary>
        /// Propiedades del evento
        /// </summary>
        public event EventHandler EventHandler_OTPTokenEntered;

        /// <summary>
        /// Constructor
        /// </summary>
        public PageTecladoValidacionOTP()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage(backgroundColorHex: "#ff6600", textColorHex: "#ffffff");
            // Closes the loading popup before the alert below is shown.
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            BaseViewModel.ShowMessageInApp("Hemos enviado un código por mensaje de texto al número celular registrado en Solvitor, digítalo a continuación", TypesMessage.Alert, "Advertencia");
        }

        /// <summary>
        /// Evento recibido por el control 'Teclado OTP'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ViewTecladoValidacionOTP_EventHandlerOTPTokenEntered(object sender, EventArgs e)
        {
            // Awaited so the popup is up before subscribers run; this page never closes it itself.
            await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Procesando transacción....");
            // Forwards the keypad's own sender and args, not this page; with no subscribers
            // nothing follows.
            EventHandler_OTPTokenEntered?.Invoke(sender, e);
        }

        /// <summary>
        /// Control de boton retroceso
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page cannot be left that
            // way.
            return true;
        }
    }
}
