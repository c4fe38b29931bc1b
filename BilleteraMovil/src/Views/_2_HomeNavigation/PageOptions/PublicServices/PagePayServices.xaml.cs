/*
 * Page code-behind that sets the navigation bar colours when built and sends both the hardware
 * back button and a tap back to the previous view through helpers.
 */
using BilleteraMovil.Helpers.Utilities;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePayServices : ContentPage
    {
        public PagePayServices()
        {
            InitializeComponent();

            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        protected override bool OnBackButtonPressed()
        {
            // The page is popped only when CloseOpenPopUps returns false.
            if (!TasksGeneral.CloseOpenPopUps())
                Application.Current.MainPage.Navigation.PopAsync();

            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // back navigation.
            return true;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            GeneralSystemEventsOrActions.ReturnToPreviousView();
        }
    }
}
