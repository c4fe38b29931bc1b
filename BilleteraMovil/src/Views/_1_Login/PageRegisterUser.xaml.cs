/*
 * Shows the user-registration web page inside a WebView. The constructor takes the page address
 * from the app's local SQLite URL entries for this view, or uses a constant error-page address
 * when none is configured. While the page is visible, Android resizes the window for the keyboard.
 * The back arrow closes the modal, and each finished WebView navigation closes the loading popup
 * if any popup is open.
 */
namespace BilleteraMovil.Views._1_Login
{
    using System;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;
    using static BilleteraMovil.Resources.AppGlobalConst;

    /// <summary>
    /// Pagina para registrar un nuevo usuario
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRegisterUser
    {
        public PageRegisterUser()
        {
            InitializeComponent();

            // Only the entry whose Name is exactly "Registrar Usuario" is used; any other entries
            // returned for this view are ignored.
            var urlPageRegisterUser =
                App.BDSQLite.SelectUrlsByView("PageRegisterUser")
                    .Find((url) => url.Name == "Registrar Usuario");

            // The error page is used when no matching entry exists or when its Description, which
            // holds the address, is null or empty.
            if (!(urlPageRegisterUser is null) &&
                !string.IsNullOrEmpty(urlPageRegisterUser.Description))
            {
                WebViewUrlRegisterUser.Source = urlPageRegisterUser.Description;
            }
            else
            {
                WebViewUrlRegisterUser.Source = url_Error_404_paginaNonoDisponible;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is an application-wide setting, so resize mode stays in force after this page
            // is left; it has an effect only on Android.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// Event de flecha de back
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void ImageButton_ClickedBack(object sender, EventArgs e)
        {
            // Assumes this page was pushed modally; the pop is animated.
            await Navigation.PopModalAsync(true);
        }

        /// <summary>
        /// Event click navegación de la url
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void WebView_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // Navigated fires for every completed load in the WebView, including later link
            // clicks, so the loading popup is closed only while some popup is on the stack.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
        }
    }
}
