/*
 * Shows a page whose account collection view never keeps a selection: any selection change clears
 * it, and so does a "Clear_Selected_ItemAccount" message from any sender. The constructor also
 * sets the navigation bar colours. The hardware back button pops the page only when
 * CloseOpenPopUps returns false, while the tap gesture hands navigation to ReturnToPreviousView.
 */
using System;
using Telnotor.AppMovil.CoreWallet;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageAccountsByProduct 
        : ContentPage
    {

        public PageAccountsByProduct()
        {
            InitializeComponent();

            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");

            // The message argument is ignored; receiving the message only resets the selection.
            MessagingCenter.Subscribe<object>(this, "Clear_Selected_ItemAccount", (add) =>
            {
                AccountCollectionView.SelectedItem = null;
            });
        }

        #region METHODS PERSONALIZADOS

        private void AccountCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection lets a tap on the same item raise SelectionChanged again.
            AccountCollectionView.SelectedItem = null;
        }

        #endregion

        #region UTILITIES

        protected override bool OnBackButtonPressed()
        {
            if (!TasksGeneral.CloseOpenPopUps())
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            // Returning true always stops the platform's default back handling, so the branch
            // above alone decides what back does.
            return true;
        }
        #endregion

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            BilleteraMovil.Helpers.Utilities.GeneralSystemEventsOrActions.ReturnToPreviousView();
        }
    }
}
