/*
 * Confirms a PIN reassignment: on creation it shows a success message and the stored card expiry
 * date, and its button unwinds navigation and then offers the survey.
 */
using System;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinReassignmentSummary : ContentPage
    {
        public PinReassignmentSummary()
        {
            InitializeComponent();
            
            BaseViewModel.ShowMessageInApp("Clave reasignada exitosamente.",
                TypesMessage.Success, "confirmation");
            
            LblFechaExpiracion.Text = "Fecha de expiración: " + App.CardExpiryDate;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The modal is popped before the page beneath it, and each step is awaited, so the
            // survey appears only after both screens are gone.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await Application.Current.MainPage.Navigation.PopAsync();
            await BaseViewModel.ShowSurveyForOption(false);
        }
    }
}
