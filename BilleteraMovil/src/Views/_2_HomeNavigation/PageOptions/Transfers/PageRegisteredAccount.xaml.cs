/*
 * Shows a registered account's details on a page and, whether the user taps the button or presses
 * back, leaves the page and asks the view model to show a survey.
 */
using System;
using BilleteraMovil.Helpers;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRegisteredAccount : ContentPage
    {
        public PageRegisteredAccount(AccountRegistration accountRegistration)
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");

            // With a null registration the labels keep whatever text the XAML gives them.
            if (accountRegistration != null)
            {
                lblNameAccount.Text = accountRegistration.NameSelectedAccount;
                lblNumberAccount.Text = accountRegistration.AccountNumber;
                lblDocumentType.Text = accountRegistration.IdentificationDocument.DocumentType;
                lblDocumentNumber.Text = accountRegistration.IdentificationDocument.DocumentNumber;
                lblUserName.Text = accountRegistration.Nickname;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The main page is reset before the survey is requested, so the survey appears over
            // the new main page.
            AppNavigationPage.SetMainPage();
            await BaseViewModel.ShowSurveyForOption(false);
        }

        protected override bool OnBackButtonPressed()
        {
            // The page is popped only when CloseOpenPopUps returns false.
            if (!TasksGeneral.CloseOpenPopUps(null))
            {
                Application.Current.MainPage.Navigation.PopAsync(true);
            }

            // This call is not awaited, so the back handler returns without waiting for the
            // survey.
            BaseViewModel.ShowSurveyForOption(false).ConfigureAwait(false);

            // Returning true stops the platform's default back handling, since navigation is
            // handled above.
            return true;
        }
    }
}
