/*
 * Drives the transfer screens end to end against a local server: opening the menu, registering a
 * destination account, listing and deleting registered accounts, and transferring money. The
 * helpers share a fixed order: OpenTransferOption signs in and opens a menu entry,
 * FillRegistration fills all but the alias, and ChooseOrigin then ChooseDestination prepare a
 * transfer. Popup lists are read as numbered text, and PickItem turns an item's text into the
 * number to pick. RegisterBrother seeds the server's registered accounts directly so transfer and
 * deletion tests skip the registration screens. The tests check both what the screen shows and the
 * server's balances, registered accounts and outbox after the action.
 */
using System.Linq;
using System.Text.RegularExpressions;
using LocalServers;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The transfer menu, registering a destination account, the registered accounts and their deletion, the transfer.</summary>
    public class TransferTests
    {
        /// <summary>Signs the user in, opens the transfer menu and one of its options.</summary>
        static void OpenTransferOption(AppRun run, string option)
        {
            run.StartLoggedIn();
            run.Screen.Tap("Transferencias");
            run.Screen.WaitFor(text => text.Contains(option), 30);
            run.Screen.Tap(option);
        }

        /// <summary>Waits for a popup list and picks its item with that text.</summary>
        static void PickItem(AppRun run, string item)
        {
            // Regex.Escape is needed because items such as "Hermano (****405)" contain parentheses
            // and asterisks. With "3. Subsidio familiar" on screen, Pick(3) is called; if the text
            // appears twice, the first number wins.
            string list = run.Screen.WaitFor(text => Regex.IsMatch(text, @"-- popup[\s\S]*\d+\. " + Regex.Escape(item)), 30);
            run.Screen.Pick(int.Parse(Regex.Match(list, @"(\d+)\. " + Regex.Escape(item)).Groups[1].Value));
        }

        /// <summary>Opens the registration and fills it but for the alias: the user's subsidy account as origin, the brother's document and account.</summary>
        static void FillRegistration(AppRun run)
        {
            OpenTransferOption(run, "Inscribir una cuenta");
            run.Screen.WaitFor(text => text.Contains("Registra una cuenta"), 30);
            run.Screen.Tap("Indica el producto");
            PickItem(run, "Tarjeta Naranja");
            run.Screen.Tap("Indica la cuenta");
            PickItem(run, "Subsidio familiar");
            run.Screen.Tap("Tipo de documento");
            PickItem(run, "Cédula de ciudadanía");
            run.Screen.Type("Número de documento", "1030405060");
            // The alias is left empty so a test can check that registration refuses it before any
            // token step.
            run.Screen.Type("Número de cuenta", "3001030405");
        }

        /// <summary>The user's brother's account at the bank, registered as 5012 leaves it (a "Subsidio familiar" account, destination 3001).</summary>
        static void RegisterBrother(AppRun run) => run.Server.RegisteredAccounts.Add(new RegisteredAccount
        {
            Id = 1, DocumentNumber = "1020304050", InternalAccountIdentification = "3001030405", Nickname = "Hermano",
            Destination = 3001, AccountType = "10", HolderDocumentType = "CC", HolderDocument = "1030405060"
        });

        /// <summary>On the transfer page: the origin product (the selector shows the product chosen before) and its first account when it offers several.</summary>
        static void ChooseOrigin(AppRun run, string product, string shown = "Indica el producto")
        {
            // The page must be idle with no popup before the product selector is tapped.
            run.Screen.WaitFor(text => text.Contains("Transferir dinero entre cuentas inscritas") && !text.Contains("-- popup"), 30);
            run.Screen.Tap(shown);
            PickItem(run, product);
            // Once the origin account is chosen (by the user, or by the app when it is the only
            // one) the destinations load behind a loading popup.
            run.Screen.Wait(1);
            // Only a product with several accounts leaves the account selector on the page; a
            // single account is filled in by the app.
            if (run.Screen.WaitFor(text => !text.Contains("-- popup"), 30).Contains("Indica la cuenta origen"))
            {
                run.Screen.Tap("Indica la cuenta origen");
                // The first account is listed with its $350,000 balance before anything is
                // transferred.
                Assert.Matches(@"1\. Subsidio familiar\s+\$350,000", run.Screen.WaitFor(text => Regex.IsMatch(text, @"-- popup\s+Selecciona cuenta origen"), 30));
                PickItem(run, "Subsidio familiar");
                run.Screen.Wait(1);
            }
            // Whichever branch ran, the destinations finish loading before the caller picks one.
            run.Screen.WaitFor(text => !text.Contains("-- popup"), 30);
        }

        /// <summary>On the transfer page: the registered account "Hermano" as the destination.</summary>
        static void ChooseDestination(AppRun run)
        {
            run.Screen.Tap("Indica la cuenta destino");
            PickItem(run, "Hermano (****405)");
        }

        [Fact]
        public void TheTransferMenuShowsItsOptionsInOrder()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            run.Screen.Tap("Transferencias");

            string menu = run.Screen.WaitFor(text => text.Contains("Crea y administra tus transferencias"), 30);
            // Each entry has one word-like token before its title, and the three must come in this
            // order.
            Assert.Matches(@"1\. \S+\s+Inscribir una cuenta[\s\S]*2\. \S+\s+Cuentas inscritas[\s\S]*3\. \S+\s+Transferir a una cuenta inscrita", menu);
        }

        [Fact]
        public void AnAccountIsRegisteredWithTheTokenAndShowsInTheList()
        {
            using var run = new AppRun();
            FillRegistration(run);
            run.Screen.Type("Alias", "Hermano");
            run.Screen.Tap("Registrar cuenta");
            run.TypeToken();

            string summary = run.Screen.WaitFor(text => text.Contains("¡Cuenta inscrita exitosamente!"), 30);
            Assert.Matches(@"Se ha inscrito la cuenta\s+Subsidio familiar\s+3001030405\s+Información del titular de la cuenta\s+Cédula de ciudadanía\s+1030405060\s+Hermano", summary);
            // The server starts with no registered accounts in this test, so exactly one must
            // exist after registering.
            RegisteredAccount registered = Assert.Single(run.Server.RegisteredAccounts);
            // Comparing a tuple checks all four stored fields in one assertion.
            Assert.Equal((3001, "10", "CC", "1030405060"), (registered.Destination, registered.AccountType, registered.HolderDocumentType, registered.HolderDocument));

            run.Screen.Back();
            run.Screen.Tap("Aceptar");
            run.Screen.WaitFor(text => text.Contains("Mis productos"), 30);
            run.Screen.Tap("Transferencias");
            run.Screen.WaitFor(text => text.Contains("Cuentas inscritas"), 30);
            run.Screen.Tap("Cuentas inscritas");
            // Going back to the menu and opening the list shows the new account loaded from the
            // server.
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"1\. Hermano\s+3001030405") && !text.Contains("-- popup"), 30);
        }

        [Fact]
        public void AnAmountIsTransferredToARegisteredAccountAndShowsInTheBalanceAndMovements()
        {
            using var run = new AppRun();
            RegisterBrother(run);
            OpenTransferOption(run, "Transferir a una cuenta inscrita");

            // The user looks at the credit first; the debit card's accounts then show their balances.
            ChooseOrigin(run, "Cupo Rotativo");
            // The product selector now shows the credit product chosen before, so that text is
            // what gets tapped.
            ChooseOrigin(run, "Tarjeta Naranja", "Cupo Rotativo");
            ChooseDestination(run);
            run.Screen.Type("txtTransferAmount", "50000");
            run.Screen.Tap("Transferir");
            run.TypeToken();

            string summary = run.Screen.WaitFor(text => text.Contains("¡Transferencia exitosa!"), 30);
            Assert.Matches(@"\$50,000[\s\S]*Tarjeta Naranja[\s\S]*Subsidio familiar[\s\S]*Hermano[\s\S]*3001030405", summary);
            // The brother's account holds 210000 before any transfer (the declined test finds it
            // unchanged), so 210000 + 50000 = 260000.
            Assert.Equal(260000, run.Server.Products.SelectMany(p => p.Accounts).Single(a => a.Number == "3001030405").Balance);

            run.Screen.Back();
            run.Screen.Tap("Aceptar");
            run.Screen.WaitFor(text => text.Contains("Mis productos"), 30);
            run.Screen.Tap("Débito");
            // The origin account went from $350,000 to $300,000; the wait also skips the frame
            // where balances are still loading.
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"1\. Subsidio familiar\s+Cuenta: 3001020304\s+\$300,000") && !text.Contains("Cargando..."), 30);
            run.Screen.Pick(1);
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"Saldo disponible: \$300,000[\s\S]*1\. Transferencia A Hermano\s+\$50,000"), 30);
        }

        [Fact]
        public void ATransferAboveTheBalanceIsDeclinedAndItsTokenIsUsedUp()
        {
            using var run = new AppRun();
            RegisterBrother(run);
            OpenTransferOption(run, "Transferir a una cuenta inscrita");

            // The revolving credit has a single origin account type, chosen without its popup.
            ChooseOrigin(run, "Cupo Rotativo");
            ChooseDestination(run);
            // The revolving credit holds 1250000, as asserted below, so 1300000 exceeds it.
            run.Screen.Type("txtTransferAmount", "1300000");
            run.Screen.Tap("Transferir");
            run.TypeToken();

            run.Screen.WaitFor(text => text.Contains("Transacción declinada: fondos insuficientes"), 30);
            // OK again on the keypad, which still holds the token: the declined transfer used it up.
            run.Screen.Back();
            run.Screen.Tap("OK");
            run.Screen.WaitFor(text => text.Contains("Transacción declinada: el token no es válido, ya fue usado o venció"), 30);
            // Neither balance moved: the decline left the credit at 1250000 and the destination at
            // 210000.
            Assert.Equal(1250000, run.Server.Products.SelectMany(p => p.Accounts).Single(a => a.Number == "4001020304").Balance);
            Assert.Equal(210000, run.Server.Products.SelectMany(p => p.Accounts).Single(a => a.Number == "3001030405").Balance);
        }

        [Fact]
        public void AnEmptyAliasOrAmountIsRefusedBeforeAnyToken()
        {
            using var run = new AppRun();
            FillRegistration(run);

            run.Screen.Tap("Registrar cuenta");
            run.Screen.WaitFor(text => text.Contains("Es necesario describir el alias para identificar la cuenta"), 30);

            // The brother is seeded only now, so that the transfer page reached below has a
            // destination to offer.
            RegisterBrother(run);
            run.Screen.Back();
            // The first Back closes the alias message and the second leaves the registration page
            // for the transfer menu.
            run.Screen.Back();
            run.Screen.WaitFor(text => text.Contains("Transferir a una cuenta inscrita"), 30);
            run.Screen.Tap("Transferir a una cuenta inscrita");
            ChooseOrigin(run, "Tarjeta Naranja");
            ChooseDestination(run);
            run.Screen.Tap("Transferir");
            run.Screen.WaitFor(text => text.Contains("Monto de la transferencia requerido"), 30);
            // The amount check runs before a token is asked, so no token message reached the
            // outbox.
            Assert.DoesNotContain(run.Server.Outbox, sms => sms.Contains("Tu token es"));
        }

        [Fact]
        public void ARegisteredAccountIsDeletedAndTheListShowsItNoMore()
        {
            using var run = new AppRun();
            RegisterBrother(run);
            // A second account, without holder fields, shows that the list keeps the remaining one
            // after deletion.
            run.Server.RegisteredAccounts.Add(new RegisteredAccount { Id = 2, DocumentNumber = "1020304050", InternalAccountIdentification = "3001040506", Nickname = "Prima", Destination = 3001, AccountType = "10" });
            OpenTransferOption(run, "Cuentas inscritas");
            // The "[1]" after the first account is its delete control, which the next tap hits.
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"1\. Hermano\s+3001030405\s+\[1\]\s+2\. Prima") && !text.Contains("-- popup"), 30);

            run.Screen.Tap("1");
            run.Screen.Tap("Si");

            string list = run.Screen.WaitFor(text => Regex.IsMatch(text, @"1\. Prima\s+3001040506") && !text.Contains("-- popup"), 30);
            Assert.DoesNotContain("Hermano", list);
            // Only the account with Id 2 is left on the server.
            Assert.Equal(2, Assert.Single(run.Server.RegisteredAccounts).Id);
        }
    }
}
