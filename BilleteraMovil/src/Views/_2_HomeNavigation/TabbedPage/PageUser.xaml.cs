/*
 * Backs the user tab: it shows the app and database versions with the signed-in user's name and
 * document, and handles taps for opening the store, sharing, rating, terms and conditions and
 * signing out. Each network-dependent handler first awaits App.ValidateAccesNetworkState and then
 * does its work. An AppNotificationException is passed to ManageTraceException as a popup trace,
 * and any other exception goes to BuildExpetionGlobal with a Spanish message for the user. The
 * handlers are async void and nothing awaits them, so their own try/catch blocks are the only
 * place their failures are handled.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.User;
using BilleteraMovil.Resources;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using BilleteraMovil.ViewModels;
using BilleteraMovil.Helpers.Extension;
using Plugin.Settings.Abstractions;

namespace BilleteraMovil.Views._2_HomeNavigation.TabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageUser : ContentPage
    {
        public PageUser()
        {
            InitializeComponent();
            // Joins the installed app version and the database major version, so version 1.2.0
            // with database major 3 reads "V.1.2.0 BD.3".
            lblAppVersion.Text = $"V.{VersionTracking.CurrentVersion} BD.{App.OwnerStore.DataBaseMajorVersion}";
            // The cached profile can be null, for example before any user is authenticated, so
            // both labels need a fallback.
            var user = UtilitiesCachedData.GetAuthenticatedUserProfile();
            if (user != null)
            {
                // Shows first and last name separated by one space, and the document as "acronym:
                // number".
                lblFullUsername.Text = $"{user.FirstName} {user.LastName}";
                lblUserIdentification.Text = $"{user.AcronymDocumentType}: {user.DocumentNumber}";
            }
            else
            {
                // Placeholder text used when no cached profile exists.
                lblFullUsername.Text = $"Usuario Solvitor";
                lblUserIdentification.Text = $"N.A";
            }
        }

        async void TapGestureRecognizer_Comments(object sender, EventArgs e)
        {
            try
            {
                // Valida que exista red
                await App.ValidateAccesNetworkState();

                // Shows a loading popup while the external launcher opens; it is closed once
                // OpenAsync returns.
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                // Opens the store URL for the current platform, the same one used by the share and
                // rating handlers.
                await Launcher.OpenAsync(UtilitiesCoreWallet.GetUrlStoreByPlatform());
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
            catch (Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException appNotificationControlRedException)
            {
                // No close action is passed, and the error is marked as coming from a popup page.
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp() { ClosePageAction = null, AppNotificationException = appNotificationControlRedException, IsPagePopUp = true });
            }
            catch (Exception exc)
            {
                // The label string passed here is the only thing identifying the failing handler
                // in the global exception trace.
                await BaseViewModel.BuildExpetionGlobal(exc, "PageUser() =>  TapGestureRecognizer_Comments()", null, "¡Error! Problemas para cargar la url de la tienda");
            }
        }

        async void TapGestureRecognizer_Share(Object sender, EventArgs e)
        {
            try
            {
                // Valida que exista red
                await App.ValidateAccesNetworkState();

                // The store URL is sent as the share URI, while the subject carries the
                // promotional sentence.
                var request = new ShareTextRequest
                {
                    Subject = "La billetera móvil te permite realizar transacciones más ágiles, más seguras, sin tener que usar tu tarjeta Solvitor física. ",
                    Text = $"Url:",
                    Title = "Billetera Móvil Solvitor",
                    Uri = UtilitiesCoreWallet.GetUrlStoreByPlatform()
                };
                // Opens the platform share sheet; no loading popup is shown for this handler.
                await Share.RequestAsync(request);
            }
            catch (Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException appNotificationControlRedException)
            {
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp() { ClosePageAction = null, AppNotificationException = appNotificationControlRedException, IsPagePopUp = true });
            }
            catch (Exception exc)
            {
                await BaseViewModel.BuildExpetionGlobal(exc, "PageUser() =>  TapGestureRecognizer_Comments()", null, "¡Error! Problemas para cargar la url para compartir la app");
            }
        }

        async void TapGestureRecognizer_Qualify(object sender, EventArgs e)
        {
            try
            {
                // Valida que exista red
                await App.ValidateAccesNetworkState();

                // Follows the same path as the comments handler and opens the same platform store
                // URL.
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                await Launcher.OpenAsync(UtilitiesCoreWallet.GetUrlStoreByPlatform());
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
            }
            catch (Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException appNotificationControlRedException)
            {
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp() { ClosePageAction = null, AppNotificationException = appNotificationControlRedException, IsPagePopUp = true });
            }
            catch (Exception exc)
            {
                await BaseViewModel.BuildExpetionGlobal(exc, "PageUser() =>  TapGestureRecognizer_Comments()", null, "¡Error! Problemas para cargar la url para abrir la app");
            }
        }

        async void TapGestureRecognizer_TermsAndConditions(Object sender, EventArgs e)
        {
            try
            {
                // Valida que exista red
                await App.ValidateAccesNetworkState();

                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
                // Takes the URL records stored for this page's view name and picks the first whose
                // Name equals "Terminos y condiciones" exactly; List.Find returns null when none
                // match.
                var data = App.BDSQLite.SelectUrlsByView(nameof(PageUser)).Find(url => url.Name == "Terminos y condiciones") ?? null;
                // A record with an empty description counts as missing, so the web view falls back
                // to the "page not available" URL.
                if (data != null && !string.IsNullOrEmpty(data.Description))
                {
                    // Pushes the web view modally onto the application's main page, not onto this
                    // tab's own navigation stack.
                    await Application.Current.MainPage.Navigation.PushModalAsync(new PageWebView(data.Description));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new PageWebView(AppGlobalConst.url_Error_404_paginaNonoDisponible));
                }
            }
            catch (Telnotor.Net.Mobile.Wallet.Core.Entities.Exception.AppNotificationException appNotificationControlRedException)
            {
                await BaseViewModel.ManageTraceException(new ParamsTraceErrorApp() { ClosePageAction = null, AppNotificationException = appNotificationControlRedException, IsPagePopUp = true });
            }
            catch (Exception exc)
            {
                await BaseViewModel.BuildExpetionGlobal(exc, "PageUser() =>  TapGestureRecognizer_Comments()", null, "¡Error! Problemas para cargar la url de los terminos y condiciones");
            }
        }

        async void TapGestureRecognizer_SignOff(object sender, EventArgs e)
        {
            // Only the "Si" button returns true; "No" or dismissing the dialog leaves the session
            // open.
            bool result = await TaskDialogAlerts.AlertConfirm("Advertencia", "¿Seguro que desea cerrar sesión?", "Si", "No");
            if (result)
            {
                // Ends the session only after the user confirms.
                App.EndSesionManualApp();
            }
        }

        /// <summary>
        /// Ends the session with no confirmation each time it is raised, unlike the sign-off tap
        /// handler.
        /// </summary>
        private static void App_EventHandlerActionBtnError(object sender, EventArgs e)
        {
            App.EndSesionManualApp();
        }
    }
}
