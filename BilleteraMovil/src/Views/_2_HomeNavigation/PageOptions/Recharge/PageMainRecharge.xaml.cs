/*
 * Handles the recharge menu page. Tapping an item stores the matching child service id in the
 * shared cache and, for item 1, opens the phone recharge flow. The back button closes open popups
 * first, and another tap returns to the shell.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using BilleteraMovil.Views.Home;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageMainRecharge : ContentPage
    {
        public PageMainRecharge()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_TappedItem(object sender, EventArgs e)
        {
            // Reset first so an earlier selection does not carry over when no child service
            // matches.
            CachedData.ServiceSubTypeSelected = 0;
            var value = e as TappedEventArgs;
            ItemIconDescription itemSelected = value.Parameter as ItemIconDescription;

            int optionSelected = CachedData.OptionSelected;
            // Matches by the service label against the item's description, among the children of
            // the cached option.
            Telnotor.Net.Mobile.Wallet.Core.Entities.System.Service childService = App.BDSQLite.SelectServicesChildsByService(optionSelected).Find(service => service.Label == itemSelected.DescriptionElement);
            if (childService != null)
            {
                CachedData.ServiceSubTypeSelected = Convert.ToInt32(childService.Id);
            }
            // Only item 1 navigates; other items just update the cache.
            if (itemSelected.IdElement == 1)
            {
                await AppNavigationPage.NavigateOnFlowRechanges(AppNavigationPage.PageNavigateOnRecharge.PhoneRecharge, null);
            }
        }

        //Propiedad sobreescrita para el funcionamiento del boton Back, Del dispositivo movil
        protected override bool OnBackButtonPressed()
        {
            if (!TasksGeneral.CloseOpenPopUps())
            {
                Application.Current.MainPage.Navigation.PopAsync(true);
            }
            // Always returns true, so the system's default back handling never runs.
            return true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Replacing the main page discards the whole navigation stack.
            Application.Current.MainPage = new PageShell();
        }
    }
}
