/*
 * Filters a list of service providers by the search text and, when one is tapped, stores it in
 * App.SelectedProvider and opens the payment flow. The view model comes from BindingContext, and
 * each keystroke rebuilds its ServicesList from CompleteServicesList.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.ViewModels._2_HomeNavigation.PublicServices;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageAgreementFinder : ContentPage
    {
        private VMAgreementFinder vm;

        public PageAgreementFinder()
        {

            InitializeComponent();

            // The cast throws if BindingContext holds another type after InitializeComponent.
            vm = (VMAgreementFinder)BindingContext;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Home.PageShell();
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(SearchBar.Text))
            {
                clearTextButton.IsVisible = false;
            }
            else
            {
                clearTextButton.IsVisible = true;
            }

            // Matches a substring of Name, ignoring case, so typing "agu" keeps a provider named
            // "Agua Norte". Empty text matches every provider.
            vm.ServicesList = new System.Collections.ObjectModel.ObservableCollection<Telnotor.Net.Mobile.Wallet.Core.Entities.System.Provider>(vm.CompleteServicesList.Where(s => s.Name.ToLower().Contains(e.NewTextValue.ToLower())));
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            SearchBar.Text = "";
            clearTextButton.IsVisible = false;
            // Setting Text first fires SearchBar_TextChanged, which refills the list with every
            // provider. This line then empties it.
            vm.ServicesList.Clear();
        }

        private bool IsNavigating = true;
        private async void ListView_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            // The flag ignores taps while the previous navigation is still awaited, so one
            // selection opens one payment page.
            if (IsNavigating)
            {
                IsNavigating = false;
                App.SelectedProvider = (Telnotor.Net.Mobile.Wallet.Core.Entities.System.Provider)e.Item;
                await AppNavigationPage.NavigateOnFlowPublicServices(AppNavigationPage.PageNavigateOnPublicServices.PayServices);
                IsNavigating = true;
            }

        }
    }
}
