/*
 * Shows a paid invoice's ticket and offers two exits: a tap goes back one view, while the button
 * clears the cached invoice and pops to the navigation root; both then call ShowSurveyForOption
 * with false.
 */
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Resources.Img;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices.PayServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageInvoiceDetail : ContentPage
    {
        /// <summary>
        /// Only builds the XAML and sets no binding context.
        /// </summary>
        public PageInvoiceDetail()
        {
            InitializeComponent();
        }
        public PageInvoiceDetail(Invoice invoice)
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
            // XAML bindings resolve against the invoice's Ticket, not the invoice itself.
            BindingContext = invoice.Ticket;
            // Closes the loading popup once the page is built.
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
            await BaseViewModel.ShowSurveyForOption(false);
        }

        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            // Cleared before the pop, so the cached invoice is gone whichever page shows next.
            App.CachedInMemoryInvoice = null;
            await Application.Current.MainPage.Navigation.PopToRootAsync();
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
