/*
 * Shows a web page chosen by idURL inside a bindable view. Work is queued on the main thread from
 * the constructor. The callback looks up the URL among the owner URLs that are not replicated,
 * builds a WebView, and publishes it through CustomView. The loading popup is closed when the URL
 * is not found or when the page finishes navigating.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using View = Xamarin.Forms.View;
using Device = Xamarin.Forms.Device;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public class VMPageManagerWebView : NotifyChangeInProperty
    {
        #region Variables

        public View _customView { get; set; }
        public View CustomView
        {
            get
            {
                return _customView;
            }
            set
            {
                _customView = value;
                OnPropertyChanged("CustomView");
            }
        }
        /// <summary>
        /// RedirectURL is neither read nor written by the code here.
        /// </summary>
        public string RedirectURL { set; get; }
        /// <summary>
        /// Key matched against OwnerUrl.Id. It is read when the queued callback runs, not when the
        /// object is constructed.
        /// </summary>
        public string idURL { set; get; }

        #endregion
        public VMPageManagerWebView()
        {
            LoadUrlPage();
        }

        #region Event

        private void LoadUrlPage()
        {

            Device.BeginInvokeOnMainThread(async () =>
            {


                OwnerUrl urlInfo = CachedData.GetOwnerUrlsNotReplicated()?.Find(x => x.Id == idURL);
                // An unknown id only closes the popup, and CustomView stays null.
                if (urlInfo == null)
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    return;
                }



                await Task.Delay(100);



                WebView webView = new WebView
                {
                    Source = urlInfo.Url,
                    HeightRequest = 500,
                    IsEnabled = true
                };
                // The Navigated handler closes the loading popup after each completed navigation,
                // including failed ones.
                webView.Navigated += WebViewClient_Navigated;

                // Assigning CustomView raises PropertyChanged, so the bound container shows the
                // new WebView.
                CustomView = webView;


                await Task.Delay(100);



            });
        }
        private void WebViewClient_Navigated(object sender, WebNavigatedEventArgs e)
        {
            AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
        }


        #endregion

    }
}
