/*
 * Hosts the forgotten-password web page in a WebView. The constructor looks up the address stored
 * in local SQLite for this view. If no address is configured, it shows a constant error-page
 * address instead. On appearing, the Android soft keyboard is set to resize the window. The back
 * arrow pops the modal, and each completed WebView navigation closes the loading popup when the
 * popup stack is not empty.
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
    /// Pagina para recordar contraseña
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRememberPassword
    {
        public PageRememberPassword()
        {
            InitializeComponent();

            // The lookup uses the view name "PageRememberPassword" and keeps only the entry named
            // exactly "Olvide mi clave".
            var urlPageRememberPassword = App.BDSQLite.
                                    SelectUrlsByView("PageRememberPassword").
                                    Find((url) => url.Name == "Olvide mi clave");

            // A missing entry, or an entry whose Description is null or empty, sends the WebView
            // to the error page instead of a blank source.
            if (!(urlPageRememberPassword is null) &&
                !string.IsNullOrEmpty(urlPageRememberPassword.Description))
            {
                WebViewUrlRememberPassword.Source = urlPageRememberPassword.Description;
            }
            else
            {
                WebViewUrlRememberPassword.Source = url_Error_404_paginaNonoDisponible;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Applied at application level, so it still holds after navigating away; it has no
            // effect on other platforms.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// Event de flecha de back
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void ImageButton_ClickedBack(object sender, EventArgs e)
        {
            // This works only if the page was shown with a modal push; the transition is animated.
            await Navigation.PopModalAsync(true);
        }

        /// <summary>
        /// Event click navegación de la url
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void WebView_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // The handler runs after every page load inside the WebView, not just the first one,
            // so the stack check keeps later loads from trying to close a popup when none is
            // shown.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
        }
    }
}
