/*
 * Drives the running app through its navigation helpers and checks what the screen shows after
 * each one. Every helper call goes through Open, which runs the call on the main thread and waits
 * for its task to finish. The tests then read the screen as text, tap controls and compare the
 * result with the state kept by the test server. The public-services tests first replace the app's
 * root with a navigation page, so that the flow's helpers have a page stack to push onto. Tests
 * that set static app state (CachedData) do so through HostPlatform.Run, on the main thread.
 */
using System;
using System.Threading.Tasks;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Views;
using BilleteraMovil.Views.HelpPopup;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.PublicServices;
using Host;
using Rg.Plugins.Popup.Services;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xamarin.Forms;
using Xunit;
using static BilleteraMovil.Helpers.AppNavigationPage;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The screens that only the app's navigation helpers open (no menu reaches them), opened through their helpers.</summary>
    public class NavigationHelperTests
    {
        /// <summary>Calls a navigation helper on the main thread, as the app's own code does.</summary>
        static void Open(Func<Task> helper) => HostPlatform.RunAsync(helper).Wait(TimeSpan.FromSeconds(30));

        [Fact]
        public void TheLoginHelperOpensTheWebPageOfEachView()
        {
            using var run = new AppRun();
            // Waits up to 60 seconds for the login page's document entry, so the helpers open over
            // a finished start.
            run.StartApp().WaitFor(text => text.Contains("entry document (Número de documento):"), 60);

            Open(() => NavigateOnLogin(PageNavigateOnLogin.PageRegisterUser));
            // Each login helper opens a web view, and the wait checks both its address and a
            // phrase from its content. Back then returns to the login page before the next helper
            // is called.
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/registro-usuario") && text.Contains("necesitas ser cliente del banco"), 30);
            run.Screen.Back();
            Open(() => NavigateOnLogin(PageNavigateOnLogin.PageRememberPassword));
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/recordar-clave") && text.Contains("Recuperar clave"), 30);
            run.Screen.Back();

            Open(() => NavigateOnLogin(PageNavigateOnLogin.PageTermsAndConditions));
            // No Back follows this last page, because the run is disposed at the end of the test.
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/terminos") && text.Contains("La billetera móvil permite"), 30);
        }

        /// <summary>
        /// Makes the public-services main page the app's root in a navigation page, as a home option opens
        /// its flow (MainPage = NavigationPage(page)): the flow's helpers push onto it.
        /// </summary>
        static void StartPublicServicesFlow() => HostPlatform.Run(() => Application.Current.MainPage = new NavigationPage(new PageMainPublicServices()));

        [Fact]
        public void TheHomeHelperOpensPublicServicesAndTheCanceledInvoiceShowsItsPayment()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            // The home helper is checked only by the main page it shows; its flow is rebuilt
            // below.
            Open(() => NavigateOnItemHome(PageNavigateOnItemHome.PublicServices));
            run.Screen.WaitFor(text => text.Contains("Realiza el pago de tus facturas") && text.Contains("Pago de servicios"), 30);

            // The summary helper pushes onto the current navigation page, so the flow's root has
            // to be in place before it is called.
            StartPublicServicesFlow();
            // AmountPayable carries two implied decimals: "15000000" is shown as "$150,000".
            var invoice = new Invoice { AmountPayable = "15000000", NameSelectedServices = "Energía", ReferenceNumber = "48151623", NameSelectedProduct = "Tarjeta débito", NameSelectedAccount = "Ahorros" };
            Open(() => NavigateOnFlowPublicServices(PageNavigateOnPublicServices.SummaryInvoiceCanceled, invoice));
            string summary = run.Screen.WaitFor(text => text.Contains("Pago de Servicios Exitoso"), 30);
            foreach (string shown in new[] { "$150,000", "Energía", "48151623", "Tarjeta débito", "Ahorros" })
                Assert.Contains(shown, summary);
            // Aceptar leaves the flow for the home tabs. The wait also requires the summary text
            // to be gone, so a screen that still holds the summary does not pass.
            run.Screen.Tap("Aceptar");
            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil") && !text.Contains("Pago de Servicios Exitoso"), 30);
        }

        /// <summary>Opens the services registration as the public-services option on the home would, with its service chosen.</summary>
        static void OpenServicesRegistration(AppRun run)
        {
            run.StartLoggedIn();
            // Set on the main thread before the flow starts and before the registration helper
            // runs, which opens the page that reads it.
            HostPlatform.Run(() => CachedData.OptionSelected = 7000);
            StartPublicServicesFlow();
            Open(() => NavigateOnFlowPublicServices(PageNavigateOnPublicServices.ServicesRegistration));
            // Returns only once the page's service picker prompt shows, so callers can start
            // tapping right away.
            run.Screen.WaitFor(text => text.Contains("Seleccione el servicio a inscribir"), 30);
        }

        [Fact]
        public void AServiceRegisteredWithTheCodeShowsInTheRegisteredList()
        {
            using var run = new AppRun();
            OpenServicesRegistration(run);

            // The product picker lists the services. The account picker then lists the providers
            // of the service chosen.
            run.Screen.Tap("Indica el producto");
            run.Screen.WaitFor(text => text.Contains("Acueducto"), 10);
            run.Screen.Tap("Energía");
            run.Screen.Tap("Indica la cuenta");
            run.Screen.WaitFor(text => text.Contains("Energía de la Costa"), 10);
            run.Screen.Tap("Electrificadora del Valle");
            run.Screen.Type("Numero de referencia", "48151623");
            run.Screen.Type("Servicio", "Luz de la casa");
            run.Screen.Tap("Inscribir factura");

            // The code page opens with a notice over the keypad. Back closes the notice so the
            // digit taps reach the keypad.
            run.Screen.WaitFor(text => text.Contains("Ingresa el valor OTP recibido") && text.Contains("Hemos enviado un código"), 30);
            run.Screen.Back();
            // OtpOf gives the code the test server issued for the user with that document number.
            // Each digit is tapped on its own.
            foreach (char digit in run.Server.OtpOf("1020304050"))
                run.Screen.Tap(digit.ToString());
            run.Screen.Tap("OK");

            // The registered list must show both the nickname and the reference typed above.
            run.Screen.WaitFor(text => text.Contains("Servicios Inscritos") && text.Contains("Luz de la casa") && text.Contains("48151623"), 30);
            // Exactly one account reaches the server, and the reference is kept as its
            // InternalAccountIdentification.
            var registered = Assert.Single(run.Server.RegisteredAccounts);
            Assert.Equal(("1020304050", "48151623", "Luz de la casa"), (registered.DocumentNumber, registered.InternalAccountIdentification, registered.Nickname));
        }

        [Fact]
        public void TheServicesRegistrationRefusesAMissingFieldWithItsMessage()
        {
            using var run = new AppRun();
            OpenServicesRegistration(run);

            run.Screen.Tap("Indica el producto");
            run.Screen.Tap("Acueducto");
            run.Screen.Tap("Inscribir factura");

            // The missing provider is refused on the page itself, so no request goes out.
            run.Screen.WaitFor(text => text.Contains("Es necesario seleccionar el proveedor del servicio"), 10);
            // Both checks confirm that nothing reached the server: no account was registered and
            // no code was issued for the user.
            Assert.Empty(run.Server.RegisteredAccounts);
            Assert.Null(run.Server.OtpOf("1020304050"));
        }

        [Fact]
        public void TheErrorViewsShowWhatTheirCodeShows()
        {
            using var run = new AppRun();
            run.StartApp().WaitFor(text => text.Contains("entry document (Número de documento):"), 60);

            // The error pages are pushed modally over the login page left by the start, and each
            // one is closed with Back.
            Open(() => Application.Current.MainPage.Navigation.PushModalAsync(new ErrorPage()));
            string error = run.Screen.WaitFor(text => text.Contains("¡Ups! Algo salió mal..."), 10);
            Assert.DoesNotContain("dfdf", error);
            run.Screen.Back();

            bool retried = false;
            Open(() =>
            {
                var page = new PageError("Sin conexión", "Revisa tu conexión a internet", TypesMessage.TYPE_CONNECT_ERROR, "Reintentar");
                // The handler must have run by the time the Reintentar tap returns, because the
                // assertion follows that tap directly.
                page.EventHandlerActionBtnError += (sender, e) => retried = true;
                return Application.Current.MainPage.Navigation.PushModalAsync(page);
            });
            run.Screen.WaitFor(text => text.Contains("Sin conexión") && text.Contains("Revisa tu conexión a internet"), 10);
            run.Screen.Tap("Reintentar");
            Assert.True(retried);
            run.Screen.Back();
            // An error shows its message only: its title stays hidden.
            Open(() => Application.Current.MainPage.Navigation.PushModalAsync(new PageError("Operación fallida", "No fue posible completar la operación", TypesMessage.TYPE_ERROR, "Aceptar")));
            Assert.DoesNotContain("Operación fallida", run.Screen.WaitFor(text => text.Contains("No fue posible completar la operación"), 10));
            run.Screen.Back();

            // The help popup reads and clears this flag, so it is set first, on the main thread.
            HostPlatform.Run(() => CachedData.New_Device = true);
            Open(() => PopupNavigation.Instance.PushAsync(new PopUpHelpSwipeLeftOrRight()));
            run.Screen.WaitFor(text => text.Contains("desliza el dedo por la pantalla"), 10);
            run.Screen.Tap("Entiendo");
            run.Screen.WaitFor(text => !text.Contains("desliza el dedo"), 10);
            // Closing the popup with Entiendo clears the flag. It is read on the main thread,
            // where it was set.
            HostPlatform.Run(() => Assert.False(CachedData.New_Device));
        }
    }
}
