/*
 * Code-behind for a page that colours the navigation bar when it is built and, on either a
 * hardware back press or a tap, leaves the page and then calls the survey prompt.
 */
using System;
using System.Threading.Tasks;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Controls.CustomControls;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Helpers.Behaviors;
using Telnotor.Net.Mobile.Wallet.Core.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PageInvoiceConsulted : ContentPage
    {
        public PageInvoiceConsulted()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        protected override bool OnBackButtonPressed()
        {
            // The page is popped only when CloseOpenPopUps returns false, so a true result keeps
            // the page in place.
            if (!TasksGeneral.CloseOpenPopUps(null))
                Application.Current.MainPage.Navigation.PopAsync(true);
            // This task is not awaited, so the back handler returns without waiting for the
            // survey.
            BaseViewModel.ShowSurveyForOption(false).ConfigureAwait(false);
            // Returning true tells Xamarin.Forms the press was handled, so its default back
            // navigation does not also run.
            return true;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
            // The survey is awaited only after the return to the previous view has been requested.
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
