namespace BilleteraMovil.Views._1_Login
{
    using Rg.Plugins.Popup.Services;
    using System;
    using Xamarin.Forms.Xaml;
    using static BilleteraMovil.Resources.AppGlobalConst;

    /// <summary>
    /// Pagina de PopUp de Terminos y condiciones
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpTermsAndConditions
    {
        public PopUpTermsAndConditions()
        {
            InitializeComponent();

            // Reads the row stored under the "PageTermsAndConditions" view key, shared with the
            // full page version.
            var urlPageTermsAndConditions = App.BDSQLite.
                                            SelectUrlsByView("PageTermsAndConditions").
                                            Find((url) => url.Name == "Terminos y condiciones");

            // A missing row or empty address loads the error page instead.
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

        /// <summary>
        /// Event click navegación de la url
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void WebView_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Removes the bottom popup on the stack, the loading popup pushed before this one,
                // and never this popup.
                var bottomPopup = PopupNavigation.Instance.PopupStack[0];
                if (!ReferenceEquals(bottomPopup, this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(bottomPopup, true);
                }
            }
        }

        /// <summary>
        /// Event donde se puede cerrar el PopUp
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The check keeps PopAsync from being called on an empty stack when the page has
            // already closed it.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
