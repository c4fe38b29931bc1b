/*
 * Fills labels with an invoice's amount, service, reference and account data, and colours the
 * navigation bar. The back button and the page's button both return to the main page and then
 * request the survey through the view model.
 */
using System;
using BilleteraMovil.Helpers;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BilleteraMovil.Models.Core;
using System.Globalization;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSummaryInvoiceCanceled : ContentPage
    {
        public PageSummaryInvoiceCanceled(Invoice Invoice)
        {
            InitializeComponent();
            
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
            
            if(Invoice != null)
            {
                // Drops the last two characters of the amount's text before parsing, so "150000"
                // becomes 1500.
                string valorParcial = Convert.ToInt32(Invoice.AmountPayable.ToString().Remove(Invoice.AmountPayable.ToString().Length - 2)).ToString();
                // Formats with US culture and no decimals, so 1500 shows as "$1,500".
                lblAmountPayable.Text = string.Format(new CultureInfo("en-US"), "{0:C0}",decimal.Parse(valorParcial.ToString()));
                lblServices.Text = Invoice.NameSelectedServices;
                lblReferenceNumber.Text = Invoice.ReferenceNumber;
                lblNameAccount.Text = Invoice.NameSelectedProduct;
                lblAccountNumber.Text = Invoice.NameSelectedAccount;
            }            
        }

        protected override bool OnBackButtonPressed()
        {
            var statePopUp = TasksGeneral.CloseOpenPopUps();
            // Navigates to the main page only when closing pop-ups returns false.
            if (!statePopUp)
            {
                AppNavigationPage.SetMainPage();
            }
            BaseViewModel.ShowSurveyForOption(false).ConfigureAwait(false);
            // Returning true suppresses the platform's default back navigation.
            return true;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Unlike the back button, navigates without checking open pop-ups.
            AppNavigationPage.SetMainPage();
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
