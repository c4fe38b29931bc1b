/*
 * Shows a read-only summary of a completed phone recharge and returns the user to the main page,
 * then starts the survey, whether they tap the button or press back.
 */
using System;
using System.Globalization;
using BilleteraMovil.Helpers;
using BilleteraMovil.Models.Core;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge.PhoneRecharge
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSummaryPhoneRecharge : ContentPage
    {
        public PageSummaryPhoneRecharge(Models.Core.PhoneRecharge recharge)
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
            // With a null recharge the labels keep whatever the XAML sets.
            if (recharge != null)
            {
                // "C0" under en-US gives a dollar sign, thousands commas and no decimals, so 2500
                // shows as "$2,500".
                lblAmountRechrge.Text = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(recharge.AmountRecharge.ToString()));
                lblNameServiceProvider.Text = recharge.NameServiceProvider;
                lblPhoneNumber.Text = recharge.PhoneNumber;
                lblNameSelectedProduct.Text = recharge.NameSelectedProduct;
                lblNameSelectedAccount.Text = recharge.NameSelectedAccount;
            }
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            AppNavigationPage.SetMainPage();
            await BaseViewModel.ShowSurveyForOption(false);
        }
        protected override bool OnBackButtonPressed()
        {
            // The main page is reset only when no popup was open to close.
            if (!TasksGeneral.CloseOpenPopUps(null)) AppNavigationPage.SetMainPage();
            // The survey starts without being awaited. Returning true stops the default back
            // navigation.
            BaseViewModel.ShowSurveyForOption(false).ConfigureAwait(false);
            return true;
        }
    }
}
