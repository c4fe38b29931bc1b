/*
 * Checks the debit and credit product pages against the test server's records. OpenDebitCard signs
 * in and waits until the card's accounts have loaded. TypeCode answers the code page using the
 * last message in the server outbox. Block and unblock are checked both on screen and through the
 * StatusCode the server keeps for the card: "02" after a block and "01" after an unblock, as the
 * tests assert.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The debit card with its accounts, block and unblock, the credit product, an account's movements.</summary>
    public class ProductTests
    {
        /// <summary>Signs the user in and opens the debit card from the home; returns the card's page once its accounts show.</summary>
        static string OpenDebitCard(AppRun run, string documentNumber = "1020304050")
        {
            run.StartLoggedIn(documentNumber);
            run.Screen.Tap("Débito");
            // The page counts as open only when it has status, an account line and no
            // "Cargando...". The returned text is that state.
            return run.Screen.WaitFor(text => text.Contains("Estado del producto") && text.Contains("Cuenta: ") && !text.Contains("Cargando..."), 30);
        }

        /// <summary>Closes the notice above the keypad and types the code sent to the phone, or another one, and OK.</summary>
        static void TypeCode(AppRun run, bool right = true)
        {
            // The code page comes up with a notice popup over the keypad, which Back closes.
            run.Screen.WaitFor(text => text.Contains("Ingresa el valor OTP recibido") && text.Contains("-- popup"), 30);
            run.Screen.Back();
            // The code is the last space-separated word of the newest outbox message.
            string code = run.Server.Outbox.Last().Split(' ').Last();
            if (!right)
                code = code == "000000" ? "111111" : "000000";
            foreach (char digit in code)
                run.Screen.Tap(digit.ToString());
            run.Screen.Tap("OK");
        }

        [Fact]
        public void TheDebitCardShowsItsAccountsAndAnAccountOpensItsMovementsEachTime()
        {
            using var run = new AppRun();

            Assert.Contains("5421870012345678", OpenDebitCard(run));
            // The tap hides the middle digits: 5421870012345678 is shown as 542187******5678.
            string card = run.Screen.Tap("ImgSeeHideCardNumber");

            Assert.Matches(@"542187\*{6}5678[\s\S]*Estado del producto\s+ACTIVA[\s\S]*1\. Subsidio familiar\s+Cuenta: 3001020304\s+\$350,000\s+2\. Auxilio educación\s+Cuenta: 3001020305\s+\$120,000", card);
            // The app keeps the full number and expiry in static fields while the page masks the
            // number.
            Assert.Equal(("5421870012345678", "2912"), (BilleteraMovil.App.CardNumber, BilleteraMovil.App.CardExpiryDate));
            // Runs twice so that an account's movements still open after returning from them once.
            for (int time = 0; time < 2; time++)
            {
                run.Screen.Pick(1);
                string movements = run.Screen.WaitFor(text => text.Contains("Retiro Cajero"), 30);
                // Each opening shows the account's balance, then the movements numbered in order,
                // with their amount, date, time and place.
                Assert.Matches(@"Saldo disponible: \$350,000[\s\S]*1\. Retiro Cajero\s+\$100,000\s+jueves, 10 diciembre 2026\s+12:15 PM\s+Lugar: CAJERO CENTRO[\s\S]*3\. Abono Subsidio Familiar\s+\$250,000", movements);
                run.Screen.Back();
                run.Screen.WaitFor(text => text.Contains("Estado del producto"), 10);
            }

            run.Screen.Tap("Volver");
            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil"), 30);
        }

        [Fact]
        public void TheCardIsBlockedAndThenUnblockedWithTheCodeSentToThePhone()
        {
            using var run = new AppRun();
            OpenDebitCard(run);

            run.Screen.Tap("SwitchBlock");
            // "Si" confirms the switch's question. A block needs no code, but an unblock needs the
            // code sent to the phone.
            run.Screen.Tap("Si");
            run.Screen.WaitFor(text => text.Contains("BLOQUEO TRANSACCIONAL") && text.Contains("Desbloquear"), 30);
            Assert.Equal("02", run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).StatusCode);

            // The popup left by the block must close before the switch can be tapped again.
            run.Screen.WaitFor(text => !text.Contains("-- popup"), 30);
            run.Screen.Tap("SwitchBlock");
            run.Screen.Tap("Si");
            TypeCode(run);

            run.Screen.WaitFor(text => text.Contains("Transacción exitosa. Tarjeta desbloqueada."), 30);
            // The switch offers to block again, and the accounts reload (the test ends with the app idle).
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"Estado del producto\s+ACTIVA") && text.Contains("Bloquear"), 30);
            // The pause lets the account reload finish, so the app is idle when the run is
            // disposed.
            run.Screen.Wait(3);
            Assert.Equal("01", run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).StatusCode);
        }

        [Fact]
        public void AWrongCodeLeavesTheCardBlocked()
        {
            using var run = new AppRun();
            // The card is set blocked on the server before the page opens, so the switch offers to
            // unblock.
            run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).StatusCode = "02";
            OpenDebitCard(run);

            run.Screen.Tap("SwitchBlock");
            run.Screen.Tap("Si");
            TypeCode(run, right: false);

            run.Screen.WaitFor(text => text.Contains("El código ingresado no coincide con el código enviado."), 30);
            // A code that does not match leaves the server status unchanged.
            Assert.Equal("02", run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).StatusCode);
        }

        [Fact]
        public void ACardToBeActivatedCannotBeBlocked()
        {
            using var run = new AppRun();

            string card = OpenDebitCard(run, "1050607080");

            // This user's card is inactive: the switch shows as on, and the page gives the
            // inactive-product message.
            Assert.Matches(@"switch SwitchBlock: on[\s\S]*Estado del producto\s+INACTIVA", card);
            run.Screen.WaitFor(text => text.Contains("El producto no se encuentra activo."), 10);
            // Tapping this switch throws InvalidOperationException here, and no block is
            // attempted.
            Assert.Throws<System.InvalidOperationException>(() => run.Screen.Tap("SwitchBlock"));
        }

        [Fact]
        public void TheCreditProductShowsItsQuotaAndPaymentsAndOpensItsMovements()
        {
            using var run = new AppRun();
            run.StartLoggedIn();

            run.Screen.Tap("Crédito");
            // The wait also requires the popup to be gone before the product is read, so the
            // numbers shown are loaded ones.
            string credit = run.Screen.WaitFor(text => text.Contains("1. Cupo rotativo") && !text.Contains("-- popup"), 30);

            Assert.Matches(@"Cupo total: \$2,000,000\s+Estado del producto: activo\s+1\. Cupo rotativo\s+4001020304\s+Cupo disponible: \$1,250,000\s+Pag\. mínimo: \$85,000\s+\|\s+Pag\. total: \$750,000", credit);
            run.Screen.Pick(1);
            string movements = run.Screen.WaitFor(text => text.Contains("Compra Credito Optica"), 30);
            // The movements page shows the available quota as its balance.
            Assert.Matches(@"Saldo disponible: \$1,250,000[\s\S]*1\. Compra Credito Optica\s+\$300,000\s+jueves, 03 diciembre 2026", movements);
        }
    }
}
