/*
 * Transfer menu page. A tap on an option clears the cached service subtype and routes by the
 * option's IdElement into the transfers navigation flow. The back button closes open popups, or
 * else pops the page. Another tap replaces the main page with the shell.
 */
using System;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.BindingObject;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageMainTransfers : ContentPage {
        public PageMainTransfers() {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_TappedItem(object sender, EventArgs e) {
            CachedData.ServiceSubTypeSelected = default;
            // Expects the gesture's Parameter to be a TransferOption.
            TransferOption transferOption = (e as TappedEventArgs).Parameter as TransferOption;
            switch (transferOption.IdElement) {
                case (int)TransferActions.AccountRegistration:
                    await AppNavigationPage.NavigateOnFlowTransfers(AppNavigationPage.PageNavigateOnTransfers
                        .AccountRegistration);

                    break;
                case (int)TransferActions.RegisteredAccounts:
                    // Only this option stores its label in App.AccountTransferTitle before
                    // navigating.
                    App.AccountTransferTitle = transferOption.Label;
                    await AppNavigationPage.NavigateOnFlowTransfers(AppNavigationPage.PageNavigateOnTransfers
                        .RegisteredAccounts);
                    break;
                case (int)TransferActions.TransferBetweeEnrolled:
                    await AppNavigationPage.NavigateOnFlowTransfers(AppNavigationPage.PageNavigateOnTransfers
                        .TransferBetweeEnrolledAccounts);

                    break;
                // Unknown ids do nothing beyond the cache reset above.
                default:
                    return;
            }
        }

        protected override bool OnBackButtonPressed() {
            bool workResult = TasksGeneral.CloseOpenPopUps();

            // Pops only when no popup was closed, so one press does one or the other.
            if (!workResult) {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            // Always consumes the press, so default back handling never runs.
            return true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            // Replacing MainPage discards the current navigation stack.
            Application.Current.MainPage = new Home.PageShell();
        }
    }
}
