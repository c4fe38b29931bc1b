/*
 * Confirms a card activation: on creation it shows a success message and the card's expiry date,
 * and its button sets a cached activation flag, unwinds the navigation stack and then opens a
 * survey.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BaseViewModel = BilleteraMovil.ViewModels.BaseViewModel;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateCardSummary : ContentPage
    {
        public ActivateCardSummary()
        {
            InitializeComponent();
            BaseViewModel.ShowMessageInApp("Producto activado exitosamente.", TypesMessage.Success, "Confirmation");
            LblFechaExpiracion.Text = "Fecha de expiración: " + App.CardExpiryDate;
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            CachedData.ActivateCard = true;
            INavigation _MainNavigation = Application.Current.MainPage.Navigation;
            await _MainNavigation.PopModalAsync();
            // Once the modal is closed, the two topmost pages of the main stack are removed here,
            // and the PopAsync below removes one more, so three pages leave the stack.
            for (int i = 1; i <= 2; i++)
            {
                _MainNavigation.RemovePage(_MainNavigation.NavigationStack[_MainNavigation.NavigationStack.Count - 1]);
            }
            await _MainNavigation.PopAsync();
            // Runs only after every navigation step above has finished.
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
