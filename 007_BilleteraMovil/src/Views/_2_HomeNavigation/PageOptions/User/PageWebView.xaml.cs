using System;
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

        private async void ImageButton_ClickedBack(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }
    }
}
