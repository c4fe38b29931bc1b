/*
 * A Xamarin.Forms page that shows the card-management menu for a debit account. Each constructor
 * binds a VMManageCard built from a response code and sets the navigation bar colours. Each time
 * the page appears, it asks the view model to load its administrative transaction properties.
 * Tapped menu items are routed by their IdElement to a step of the card-management navigation
 * flow.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct.ManageCard
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageCardMenu : ContentPage
    {

        public ManageCardMenu()
        {
            InitializeComponent();
            // With no response code given, the view model gets an empty string.
            BindingContext = new VMManageCard(string.Empty);
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        public ManageCardMenu(string responseCode)
        {
            InitializeComponent();
            BindingContext = new VMManageCard(responseCode);

            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        protected override void OnAppearing()
        {
            // The view model reloads its properties on every appearance, including when returning
            // from a sub-page of the flow.
            base.OnAppearing();

            ((VMManageCard)BindingContext).GetPropertiesTrxAdministrativas();
        }

        protected override bool OnBackButtonPressed()
        {
            // A back press that closes an open popup goes no further; only with no popup closed is
            // the page popped. Returning true keeps the platform's own back action from running as
            // well.
            if (!TasksGeneral.CloseOpenPopUps(null))
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            return true;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }

        private async void TapGestureRecognizer_TappedItem(object sender, EventArgs e)
        {
            TappedEventArgs ev = e as Xamarin.Forms.TappedEventArgs;
            ItemIconDescription UiData = ev.Parameter as ItemIconDescription;
            // IdElement 1, 2 and 3 open card activation, PIN change and PIN reassignment; any
            // other id does nothing.
            switch (UiData.IdElement)
            {
                //Activar tarjeta
                case 1:
                    await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.ActivateCard);
                    break;
                //Cambio de Pin
                case 2:
                    await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.PinChange);
                    break;
                //Reasignación de Pin
                case 3:
                    await AppNavigationPage.NavigateOnFlowManageCard(AppNavigationPage.PageNavigateOnManageCard.PinReassignment);
                    break;


            }
        }

    }
}
