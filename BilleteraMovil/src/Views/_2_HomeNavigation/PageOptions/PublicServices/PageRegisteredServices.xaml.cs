/*
 * Code-behind for a page that sets its navigation bar colors when created, and handles the back
 * button by closing open popups first, otherwise popping the main page's navigation stack.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRegisteredServices : ContentPage
    {
        public PageRegisteredServices()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        protected override bool OnBackButtonPressed()
        {
            if (!TasksGeneral.CloseOpenPopUps())
                Application.Current.MainPage.Navigation.PopAsync();
            // Returning true stops the platform's own back handling.
            return true;
        }
    }
}
