/*
 * Account registration page for transfers: it colors the navigation bar when created, and both the
 * hardware back button and a tap gesture leave the page and then start the option survey.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageAccountRegistration : ContentPage
    {
        public PageAccountRegistration()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        /// <summary>
        /// Método que detecta acción cuando se use botón para regresar
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // When a popup is open, the back press only closes it and the page stays.
            if (!TasksGeneral.CloseOpenPopUps())
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            // Confirma encuesta
            BaseViewModel.ShowSurveyForOption().ConfigureAwait(false);

            // Returning true marks the back press as handled, so the platform does not also pop
            // the page.
            return true;
        }

        /// Event to back page
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();

            // Confirma encuesta
            await BaseViewModel.ShowSurveyForOption();
        }

    }
}
