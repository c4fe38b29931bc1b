/*
 * Runs the signed-in home end to end: each test starts a fresh AppRun (the wallet server plus the
 * app on an emptied device), signs in and then taps through the screen's text while waiting for
 * text or for records on the server. Server.TablesOwner holds the configuration data the server
 * hands to the app, so a test that edits it before signing in sees the app built from the edited
 * data. Disposing the run closes the screen and stops the server after each test.
 */
using System.Linq;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The home's sections, banners, start popup and tabs; the profile; web content.</summary>
    public class HomeTests
    {
        /// <summary>The owner object of the dataset's node that has a property of this value.</summary>
        static int OwnerObjectOf(AppRun run, string value) =>
            (int)run.Server.TablesOwner["OwnersObjectsControlsProperties"].AsArray().First(row => (string)row["Value"] == value)["OwnerObject"];

        [Fact]
        public void TheHomeShowsTheUserAndTheSectionsAndMoreOptionsShowsTheRest()
        {
            using var run = new AppRun();

            string home = run.StartLoggedIn();

            string[] shown = { "ANA MARIA PEREZ GOMEZ", "Mis productos", "Débito", "Crédito", "Pagos y servicios", "Transferencias", "Recargas", "Facturas", "Más" };
            // Takes each trimmed line's text after its last ". " and keeps only the expected
            // names, so the assertion checks both that all of them show and that they show in this
            // order.
            Assert.Equal(shown, home.Split('\n').Select(line => line.Trim().Split(". ").Last()).Where(shown.Contains));
            // "Beneficios" is not on the home itself; it appears only in the popup that "Más"
            // opens.
            Assert.DoesNotContain("Beneficios", home);
            run.Screen.Tap("Más");
            string popup = run.Screen.WaitFor(text => text.Contains("-- popup"), 10);
            // In the popup, Token comes before Beneficios.
            Assert.Matches(@"-- popup[\s\S]*Token[\s\S]*Beneficios", popup);
        }

        [Fact]
        public void ABannersButtonIsTracedOnTheServer()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            run.Screen.Tap("Conoce más");

            // The predicate ignores the screen text and polls the server's record of banner taps
            // for up to 10 seconds.
            run.Screen.WaitFor(_ => run.Server.BannerTraces.Count > 0, 10);
            var trace = Assert.Single(run.Server.BannerTraces);
            // Expects owner user 101, the owner object of the data node whose property is "Conoce
            // más", and Accepted 1 for a tap on the banner's button.
            Assert.Equal((101, OwnerObjectOf(run, "Conoce más"), 1), (trace.OwnerUser, trace.OwnerObjectId, trace.Accepted));
        }

        [Fact]
        public void TheStartPopupShowsAfterSignInAndItsCloseButtonIsTraced()
        {
            using var run = new AppRun();
            run.StartApp();
            // Signs in by hand because StartLoggedIn waits for the start popup to close by itself,
            // and this test needs the popup still open.
            run.LogIn("1020304050");

            run.Screen.WaitFor(text => text.Contains("-- popup") && text.Contains("Ver beneficios"), 60);
            run.Screen.Tap("btnClosePopup");

            run.Screen.WaitFor(text => !text.Contains("-- popup") && text.Contains("Mis productos"), 10);
            run.Screen.WaitFor(_ => run.Server.BannerTraces.Count > 0, 10);
            // Closing the start popup is recorded as a single trace with Accepted 0, the opposite
            // of a button tap.
            Assert.Equal(0, Assert.Single(run.Server.BannerTraces).Accepted);
        }

        [Fact]
        public void WebContentOpensFromAnOptionAndFromItsTab()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            run.Screen.Tap("Más");
            run.Screen.Tap("Beneficios");
            // The option opens the server's benefits page inside the app's web view.
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/beneficios") && text.Contains("Descuentos en comercios aliados"), 30);
            run.Screen.Tap("SfButton");
            // After returning, the tab bar has a third tab, "Ayuda", which comes from the server's
            // data.
            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil | Ayuda") && text.Contains("Mis productos"), 30);
            run.Screen.Tap("Ayuda");

            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/ayuda") && text.Contains("Línea de atención"), 30);
        }

        [Fact]
        public void TheProfileShowsTheUserSharesAndRatesTheAppAndOpensTheTerms()
        {
            using var run = new AppRun();
            run.StartLoggedIn();
            // The first store URL in the owner data; both sharing and rating the app are expected
            // to use it.
            string store = (string)run.Server.TablesOwner["OwnersStores"][0]["URL"];

            string profile = run.Screen.Tap("Mi Perfil");
            // The profile shows the name, the document number after "CC:", and a version line
            // below them.
            Assert.Matches(@"ANA MARIA PEREZ GOMEZ\s+CC: 1020304050[\s\S]*V\.1\.0\.0 BD\.3", profile);
            run.Screen.Tap("Compartir");
            // The shared text carries the store URL as its link.
            run.Screen.WaitFor(text => text.Contains($"-- shared (Billetera Móvil Solvitor): La billetera móvil te permite") && text.Contains($"Url: {store}"), 10);
            run.Screen.Tap("Calificar");
            run.Screen.WaitFor(text => text.Contains($"-- opened: {store}"), 10);
            run.Screen.Tap("Términos y condiciones");
            // Waiting until "Cargando" is gone makes sure the terms page has finished loading
            // before going back.
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pages/terminos") && text.Contains("El usuario es responsable") && !text.Contains("Cargando"), 30);
            run.Screen.Tap("btnBack");

            // Going back lands on the profile tab; the asterisk marks the selected tab.
            run.Screen.WaitFor(text => text.Contains("tabs: Inicio | Mi Perfil*"), 10);
        }

        [Fact]
        public void WithoutATabBarOrATermsPageInTheDataTheDefaultsShow()
        {
            using var run = new AppRun();
            // Renaming the tab-bar node to "SinMenu" and removing the URL row of view 1000 happen
            // before sign-in, so the app only ever sees the data without them.
            run.Server.TablesOwner["OwnersObjectsControlsProperties"].AsArray().First(row => (string)row["Value"] == "HomeTabMenuFooter")["Value"] = "SinMenu";
            var links = run.Server.TablesOwner["OwnersViewsOwnersUrls"].AsArray();
            links.Remove(links.First(row => (int)row["OwnerView"] == 1000));

            string home = run.StartLoggedIn();
            // The newline right after "Mi Perfil" proves no third tab follows.
            Assert.Contains("tabs: Inicio* | Mi Perfil\n", home);
            run.Screen.Tap("Mi Perfil");
            run.Screen.Tap("Términos y condiciones");

            // With no terms URL in the data, the app opens the page-not-available address instead.
            run.Screen.WaitFor(text => text.Contains("web: http://localhost:5080/pagina-no-disponible") && text.Contains("La página que buscas no está disponible"), 30);
        }
    }
}
