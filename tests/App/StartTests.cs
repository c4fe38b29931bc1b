/*
 * Starts the whole app against the test server and checks how the start ends. In one test the
 * start syncs the owner tables into the app's SQLite database and reaches the login page. In the
 * other a raised minimum version stops the start at the new-version error.
 */
using System;
using System.Linq;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The app starts, checks its version, downloads the owner's configuration and opens the login page.</summary>
    public class StartTests
    {
        [Fact]
        public void StartReachesTheLoginPageWithTheOwnerTablesSynced()
        {
            using var run = new AppRun();
            var screen = run.StartApp();

            screen.WaitFor(text => text.Contains("web: http://localhost:5080/connect/index.html?serviceProviderName=") && text.Contains("entry document"), 60);

            // The synced tables are read straight from the app's database once the login page
            // shows.
            Assert.Contains(BilleteraMovil.App.BDSQLite.SelectDocumentsTypes(), type => type.Acronym == "CC");
            Assert.Contains(BilleteraMovil.App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUrl>(), url => url.Name == "Redirect Solvitor");
        }

        [Fact]
        public void AVersionTheServerNoLongerAllowsStopsAtTheNewVersionError()
        {
            using var run = new AppRun();
            // The server's minimum version is raised above the app's own before the start, so the
            // version check fails.
            run.Server.MinimumVersions[1] = new Version(2, 0, 0);
            var screen = run.StartApp();

            string text = screen.WaitFor(shown => shown.Contains("Nueva versión disponible"), 60);

            Assert.Contains("Ya está disponible la nueva versión", text);
            // The start stops there, and no web view opens.
            Assert.DoesNotContain("web: ", text);
        }
    }
}
