/*
 * Confirms a finished card PIN change: building the page dismisses the loading popup, shows a
 * success toast and prints the stored card expiry date, and its button closes the modal and then
 * offers a survey.
 */
using System;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinChangeSummary : ContentPage
    {
        public PinChangeSummary()
        {
            InitializeComponent();

            // Queued on the UI thread, so the popup work runs after the constructor returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                AdministratorPopUpNavegation.Instance.CallControlToastMessagePopUp("confirmation", "Cambio de clave realizado exitosamente.", TypesMessage.Success);
            });

            // This label is set before the queued popup work runs.
            LblFechaExpiracion.Text = $"Fecha de expiración: {App.CardExpiryDate}";
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The modal is closed first, so the survey comes up after this page is gone.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
