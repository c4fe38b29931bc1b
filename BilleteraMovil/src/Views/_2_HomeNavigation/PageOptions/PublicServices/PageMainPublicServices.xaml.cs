/*
 * Serves as the public-services menu page. Tapping an item resets the cached service sub-type and
 * opens one of three public-services flows through AppNavigationPage. A second tap handler swaps
 * the app root to a new shell page. The back button closes open popups or pops this page.
 */
using BilleteraMovil.Helpers;
using BilleteraMovil.Helpers.Utilities.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices
{
    /// <summary>
    /// Page PublicServices main
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageMainPublicServices : ContentPage
    {
        public PageMainPublicServices()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Allows to navigate on selected services
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void TapGestureRecognizer_TappedItem(object sender, System.EventArgs e)
        {
            // Reset runs before the switch, so it happens even when the tapped id matches no case.
            CachedData.ServiceSubTypeSelected = 0;

            // The parameter must be an ItemIconDescription; otherwise the as-cast gives null and
            // reading IdElement throws. Ids other than 1 to 3 navigate nowhere.
            switch ((((TappedEventArgs)e).Parameter as Telnotor.AppMovil.CoreWallet.Models.PopUp.ItemIconDescription).IdElement)
            {
                //navigate on services registration
                case 1:
                await AppNavigationPage.NavigateOnFlowPublicServices(
                    AppNavigationPage.PageNavigateOnPublicServices.ServicesRegistration);
                break;

                //navigate on registred services list
                case 2:
                await AppNavigationPage.NavigateOnFlowPublicServices(
                    AppNavigationPage.PageNavigateOnPublicServices.RegisteredServices);
                break;

                //navigate on debt query services
                case 3:
                await AppNavigationPage.NavigateOnFlowPublicServices(
                    AppNavigationPage.PageNavigateOnPublicServices.AgreementFinder);
                break;
                    
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Replaces the root page instead of pushing onto the current navigation stack.
            Application.Current.MainPage = new Views.Home.PageShell();
        }

        protected override bool OnBackButtonPressed()
        {
            // The page is popped only when this call returns false.
            if (!TasksGeneral.CloseOpenPopUps())
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }

            // Returning true marks the back press as handled, so the platform default never runs.
            return true;
        }

    }
}
