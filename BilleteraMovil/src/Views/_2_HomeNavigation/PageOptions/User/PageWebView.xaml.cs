using System;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.User
{
    /// <summary>
    /// Shows one web address; PageUser opens it modally for the terms and conditions.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageWebView : ContentPage
    {
        public PageWebView(string url)
        {
            InitializeComponent();
            webView.Source = url;
        }

        /// <summary>
        /// PageUser shows the loading popup before it opens this page; it closes once the page
        /// has loaded, as in PageManagerWebView.
        /// </summary>
        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }

        private async void ImageButton_ClickedBack(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }
    }
}
