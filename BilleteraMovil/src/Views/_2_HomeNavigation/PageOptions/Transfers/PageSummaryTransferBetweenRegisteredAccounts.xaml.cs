/*
 * Shows a read-only summary of a transfer between registered accounts and then sends the user back
 * to the main page. The constructor fills the labels from the transfer data, and both the button
 * and the hardware back button reset the main page before asking for the survey.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Models;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSummaryTransferBetweenRegisteredAccounts : ContentPage
    {
        public PageSummaryTransferBetweenRegisteredAccounts(TransferBetweenAccounts transferBetweenAccounts)
        {
            InitializeComponent();
            // The amount is turned into a decimal and shown as en-US currency with no decimals, so
            // 1500.4 appears as "$1,500".
            lblAmountTransaction.Text = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(transferBetweenAccounts.AmountTransfer.ToString()));
            lblNameAccountOrigin.Text = transferBetweenAccounts.NameSelectedProduct;
            lblAccountNumberOrigin.Text = transferBetweenAccounts.NameSelectedAccount;           
            lblNameAccountDestination.Text = transferBetweenAccounts.NameSelectedAccountDestinations;
            lblAccountNumberDestination.Text = transferBetweenAccounts.AccountNumberDestinations;
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            AppNavigationPage.SetMainPage();
            await BaseViewModel.ShowSurveyForOption(false);
        }

        protected override bool OnBackButtonPressed()
        {
            // The main page is reset only when CloseOpenPopUps returns false, but the survey is
            // requested in both cases.
            if (!TasksGeneral.CloseOpenPopUps())
            {

                AppNavigationPage.SetMainPage();
            }
            BaseViewModel.ShowSurveyForOption(false).ConfigureAwait(false);

            // Returning true stops the default back navigation.
            return true;
        }

    }
}
