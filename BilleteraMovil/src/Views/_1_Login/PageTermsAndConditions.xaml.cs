/*
 * Displays the terms and conditions page in a WebView, reading its address from the local SQLite
 * URL entries for this view. If no address is found, it falls back to the error-page address. When
 * the page appears, Android keyboard handling is switched to resizing, and every completed WebView
 * navigation closes the loading popup.
 */
namespace BilleteraMovil.Views._1_Login
{
    using System;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;
    using static BilleteraMovil.Resources.AppGlobalConst;

    /// <summary>
    /// Pagina para Terminos y condiciones
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTermsAndConditions
    {
        public PageTermsAndConditions()
        {
            InitializeComponent();

            // Matches only the entry named exactly "Terminos y condiciones" among those stored for
            // this view.
            var urlPageTermsAndConditions =
                App.BDSQLite.SelectUrlsByView("PageTermsAndConditions")
                    .Find((url) => url.Name == "Terminos y condiciones");

            // Either a missing entry or an empty Description leads to the error page.
            if (!(urlPageTermsAndConditions is null) &&
                !string.IsNullOrEmpty(urlPageTermsAndConditions.Description))
            {
                WebViewTermsAndConditions.Source = urlPageTermsAndConditions.Description;
            }
            else
            {
                WebViewTermsAndConditions.Source = url_Error_404_paginaNonoDisponible;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is an application-wide setting, so it persists after this page closes; it
            // applies only on Android.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// Event click navegación de la url
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void WebView_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // Runs after every completed navigation, including later link clicks, whether or not a
            // popup is open; the returned task is awaited.
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }
    }
}
