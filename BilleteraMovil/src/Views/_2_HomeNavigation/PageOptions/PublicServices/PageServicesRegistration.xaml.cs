/*
 * Page that sets its navigation bar colours when built and handles the hardware back button
 * itself.
 */
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageServicesRegistration : ContentPage
    {
        public PageServicesRegistration()
        {
            InitializeComponent();
            TasksGeneral.SetBarNavigationPage("#ff6600", "#ffffff");
        }

        protected override bool OnBackButtonPressed()
        {
            // The page is popped only when CloseOpenPopUps returns false.
            if (!TasksGeneral.CloseOpenPopUps(null))
                Application.Current.MainPage.Navigation.PopAsync(true);
            // Returning true marks the back press as handled, so the default back navigation does
            // not also run.
            return true;
        }
    }
}
