/*
 * Turns a navigation route string into the page it opens. The route constants live in the nested
 * class. The resolver creates the home page once and reuses it through App.HomePage, but builds a
 * new page for every other known route on each call. An unknown route yields null. Only the web
 * view route receives idUrl and the two flags.
 */
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.CreditAccountsByProduct;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Recharge;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.WebContent;
using BilleteraMovil.Views._2_HomeNavigation.TabbedPage;

using Xamarin.Forms;

namespace BilleteraMovil.ViewModels
{
    public static class WalletNavigation
    {
        #region WalletNavigationServices
        /// <summary>
        /// Route keys are compared exactly and case-sensitively by the switch below, so a route
        /// must equal one of these strings.
        /// </summary>
        public static class PageWalletNavigationServices
        {
            public const string NavigationView_Home = "NavigationView/Home";
            public const string NavigationView_Home_Bancor = "NavigationView/Home/Bancor";
            public const string NavigationView_Home_Profile = "NavigationView/Home/Profile";
            public const string NavigationView_Home_Recharges = "NavigationView/Home/Recargas";
            public const string NavigationView_Home_InsuranceIKE = "NavigationView/Home/SegurosIKE";
            public const string NavigationView_Home_PayToken = "NavigationView/Home/Generaciontoken";
            public const string NavigationView_Home_Transfers = "NavigationView/Home/Transferencias";
            public const string NavigationView_Home_AgreementFinder = "NavigationView/Home/Pagofacturas";
            public const string NavigationView_Home_OrangeCardSolvitor = "NavigationView/Home/TarjetaNaranjaSolvitor";
            public const string NavigationView_Home_WebView = "NavigationView/Home/WebView";
        }
        /// <summary>
        /// uri must not be null, because uri.Equals is called on it before the switch.
        /// </summary>
        public static Page WalletNavigationServices(string uri, string idUrl = "", bool returnToPreviousViewFromWebView = false, bool isPagePopUp = false)
        {
            // The home page is created lazily on the first Home request and then reused for every
            // later one while App.HomePage stays set. Other routes never create it.
            if (uri.Equals(PageWalletNavigationServices.NavigationView_Home.ToString()) && App.HomePage == null)
            {
                App.HomePage = new BilleteraMovil.Views.Home.Home();
            }

            // The insurance route also opens PageManagerWebView, but through its parameterless
            // constructor, so idUrl, returnToPreviousViewFromWebView and isPagePopUp reach only
            // the WebView route. Callers must handle the null returned for an unmatched route.
            return uri switch
            {
                PageWalletNavigationServices.NavigationView_Home => App.HomePage,
                PageWalletNavigationServices.NavigationView_Home_Profile => new PageUser(),
                PageWalletNavigationServices.NavigationView_Home_Recharges => new PageMainRecharge(),
                PageWalletNavigationServices.NavigationView_Home_PayToken => new PageTokenInformation(),
                PageWalletNavigationServices.NavigationView_Home_Transfers => new PageMainTransfers(),
                PageWalletNavigationServices.NavigationView_Home_InsuranceIKE => new PageManagerWebView(),
                PageWalletNavigationServices.NavigationView_Home_AgreementFinder => new PageAgreementFinder(),
                PageWalletNavigationServices.NavigationView_Home_Bancor => new Views._2_HomeNavigation.PageOptions.Product.CreditAccountsByProduct.PageAccountsByProduct(),
                PageWalletNavigationServices.NavigationView_Home_OrangeCardSolvitor => new PageAccountsByProductShowCard(),
                PageWalletNavigationServices.NavigationView_Home_WebView => new PageManagerWebView(idUrl, returnToPreviousViewFromWebView, isPagePopUp),
                _ => null,
            };
        }

        #endregion


    }
}
