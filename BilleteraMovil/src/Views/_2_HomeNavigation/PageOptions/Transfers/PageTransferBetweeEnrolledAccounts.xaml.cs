/*
 * Page for sending money to enrolled accounts. It styles the navigation bar on creation and
 * handles both the hardware back button and a tap-based back control, each of which then calls
 * BaseViewModel.ShowSurveyForOption(false).
 */
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Contracts;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    /// <summary>
    /// Enviar a cuentas inscritas
    /// </summary>
    public partial class PageTransferBetweeEnrolledAccounts : ContentPage
    {
        /// <summary>
        /// Enviar a cuentas inscritas
        /// </summary>
        public PageTransferBetweeEnrolledAccounts()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        /// <summary>
        /// Boton atras - Hardware
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // When popups were closed, the back press only dismisses them and the page stays open;
            // only with none open is the page popped.
            if (!TasksGeneral.CloseOpenPopUps((IPopupNavigation)null))
            {
                _ = (Application.Current.MainPage.Navigation.PopAsync(true));
            }

            // Not awaited, and runs whichever branch was taken.
            _ = BaseViewModel.ShowSurveyForOption(false);
            // Returning true suppresses the default back handling.
            return true;
        }

        /// <summary>
        /// Botón para ir a la vista anterior
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
            // Unlike the hardware path, this awaits the survey call.
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
