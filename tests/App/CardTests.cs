/*
 * Tests of the debit card's menu, activation, PIN change and PIN reassignment, run through the
 * app's screen against the in-memory wallet server. Each test builds its own AppRun, disposed by
 * `using`, so every test starts from a freshly installed app and a server loaded again from data/.
 * The helpers chain in a fixed order: OpenCardMenu signs in and opens the menu, Choose opens an
 * option, then EnterPin and EnterCode fill the popups. Results are checked both on the screen text
 * and on the server's product record, which the server changes in place.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using LocalServers;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The card menu, the card's activation with its first PIN, the PIN change and the reassignment of a forgotten PIN.</summary>
    public class CardTests
    {
        /// <summary>
        /// Finds the product numbered 3 whose Document is the given number; Find gives null when
        /// there is none, so an assert on it would then throw instead of failing cleanly.
        /// </summary>
        static BankProduct Card(AppRun run, string documentNumber) => run.Server.Products.Find(p => p.Document == documentNumber && p.Product == 3);

        /// <summary>Signs the user in, opens the debit card and its menu ("Administrar producto"); returns the menu.</summary>
        static string OpenCardMenu(AppRun run, string documentNumber)
        {
            run.StartLoggedIn(documentNumber);
            run.Screen.Tap("Débito");
            string card = run.Screen.WaitFor(text => text.Contains("Estado del producto") && text.Contains("Cuenta: ") && !text.Contains("Cargando..."), 30);
            // An inactive card opens a popup on top of the card page; it must be closed with Back
            // before the menu icon can be tapped.
            if (card.Contains("INACTIVA"))
            {
                run.Screen.WaitFor(text => text.Contains("El producto no se encuentra activo."), 10);
                run.Screen.Back();
            }
            // Waits for "1. " so the menu's options, not just its title, are loaded before the
            // caller matches them.
            run.Screen.Tap("image 1");
            return run.Screen.WaitFor(text => text.Contains("Administra tu tarjeta") && text.Contains("1. "), 10);
        }

        /// <summary>Opens an option of the menu and waits for its page.</summary>
        static void Choose(AppRun run, string option, string title)
        {
            run.Screen.Tap(option);
            run.Screen.WaitFor(text => text.Contains(title) && !text.Contains("-- popup"), 10);
        }

        /// <summary>Taps the keypad icon of a PIN field and types the digits in the popup's boxes.</summary>
        static void EnterPin(AppRun run, string keyboard, string pin)
        {
            run.Screen.Tap(keyboard);
            run.Screen.WaitFor(text => text.Contains("Ingresar clave"), 10);
            // The popup's boxes are named "1" to the PIN's length, one digit each: "2468" puts "2"
            // in box "1" and "8" in box "4".
            for (int i = 0; i < pin.Length; i++)
                run.Screen.Type((i + 1).ToString(), pin[i].ToString());
        }

        /// <summary>Types the code the server sent to the phone in the six boxes of the code popup.</summary>
        static void EnterCode(AppRun run)
        {
            // Waits for the popup first, so the server has already put the code in Outbox when it
            // is read below.
            run.Screen.WaitFor(text => text.Contains("Ingresa el valor del OTP recibido"), 30);
            // An Outbox entry reads "destination: text"; the code is the text's last
            // space-separated word.
            string code = run.Server.Outbox.Last().Split(' ').Last();
            for (int i = 0; i < code.Length; i++)
                run.Screen.Type((i + 1).ToString(), code[i].ToString());
        }

        /// <summary>Changes the PIN from the menu; returns the screen once the change is answered.</summary>
        static string ChangePin(AppRun run, string current, string pin)
        {
            Choose(run, "Cambio de clave", "Cambia tu clave");
            EnterPin(run, "Keyboard", current);
            EnterPin(run, "Keyboard2", pin);
            EnterPin(run, "Keyboard3", pin);
            run.Screen.Tap("Enviar");
            // Waits for either outcome, so callers can assert success or the error text on what
            // this returns.
            return run.Screen.WaitFor(text => text.Contains("Cambio de clave realizado exitosamente.") || text.Contains("Ha ocurrido un error al cambiar el pin"), 30);
        }

        /// <summary>Closes the notice above the summary and accepts it; the card menu shows again.</summary>
        static void BackToTheMenu(AppRun run)
        {
            // Back closes the notice, and only then can the summary's Aceptar button be tapped.
            run.Screen.Back();
            run.Screen.Tap("Aceptar");
            run.Screen.WaitFor(text => text.Contains("Administra tu tarjeta") && !text.Contains("-- popup"), 10);
        }

        [Fact]
        public void ACardWaitingForActivationIsActivatedWithAPinAndTheCodeAndThenShowsActive()
        {
            using var run = new AppRun();
            string menu = OpenCardMenu(run, "1050607080");
            // The `$` anchor shows activation is the only option for a card still waiting for
            // activation.
            Assert.Matches(@"1\. \[image 1\]\s+Activación de tarjeta\s+\[image 2\]\s*$", menu);

            Choose(run, "Activación de tarjeta", "Activa tu tarjeta");
            EnterPin(run, "Keyboard", "2468");
            EnterPin(run, "Keyboard2", "2468");
            run.Screen.Tap("Enviar");
            EnterCode(run);

            string summary = run.Screen.WaitFor(text => text.Contains("Producto activado exitosamente."), 30);
            Assert.Contains("Fecha de expiración: 3011", summary);
            // Activation changes the server's record: status "01" and the PIN typed in both
            // fields.
            Assert.Equal(("01", "2468"), (Card(run, "1050607080").StatusCode, Card(run, "1050607080").Pin));
            run.Screen.Back();
            run.Screen.Tap("Aceptar");
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"Estado del producto\s+ACTIVA") && text.Contains("Cuenta: ") && !text.Contains("-- popup"), 30);
        }

        [Fact]
        public void ThePinChangesWithTheRightCurrentPinAndNotWithAWrongOne()
        {
            using var run = new AppRun();
            string menu = OpenCardMenu(run, "1020304050");
            Assert.Matches(@"1\. \[image 1\]\s+Cambio de clave\s+\[image 2\]\s+2\. \[image 3\]\s+Reasignación de clave", menu);

            // A wrong current PIN is refused by the server, and the stored PIN stays "1234".
            Assert.Contains("Ha ocurrido un error al cambiar el pin de la tarjeta: La clave actual no es correcta", ChangePin(run, "9999", "5678"));
            Assert.Equal("1234", Card(run, "1020304050").Pin);

            // Closes the error notice so the change can be started again from the menu.
            run.Screen.Back();
            string summary = ChangePin(run, "1234", "5678");
            Assert.Contains("Resumen de cambio de clave", summary);
            Assert.Equal("5678", Card(run, "1020304050").Pin);
            BackToTheMenu(run);
        }

        [Fact]
        public void AForgottenPinIsReassignedWithTheCode()
        {
            using var run = new AppRun();
            OpenCardMenu(run, "1020304050");

            Choose(run, "Reasignación de clave", "Reasigna tu clave");
            EnterPin(run, "Keyboard", "4321");
            EnterPin(run, "Keyboard2", "4321");
            run.Screen.Tap("Enviar");
            EnterCode(run);

            run.Screen.WaitFor(text => text.Contains("Clave reasignada exitosamente."), 30);
            Assert.Equal("4321", Card(run, "1020304050").Pin);
            BackToTheMenu(run);
        }

        [Fact]
        public void TwoPinsThatDifferAreRefusedBeforeAnythingIsSent()
        {
            using var run = new AppRun();
            OpenCardMenu(run, "1050607080");
            Choose(run, "Activación de tarjeta", "Activa tu tarjeta");

            EnterPin(run, "Keyboard", "2468");
            EnterPin(run, "Keyboard2", "8642");
            // The app compares the two PINs itself, as soon as the second is typed.
            run.Screen.WaitFor(text => text.Contains("Las claves deben coincidir."), 10);
            run.Screen.Back();
            run.Screen.Back();
            run.Screen.Tap("Enviar");

            // The mismatched confirmation is not kept, so sending asks for it again.
            run.Screen.WaitFor(text => text.Contains("Es necesario ingresar la nueva clave de confirmación."), 10);
            // No PIN keys were set up for the user, which shows nothing reached the server; the
            // card keeps status "04" and no PIN.
            Assert.Empty(run.Server.UserPinKeys);
            Assert.Equal(("04", null), (Card(run, "1050607080").StatusCode, Card(run, "1050607080").Pin));
        }

        [Fact]
        public void APinBlockUnderAKeyTheBankNoLongerHoldsIsRefusedAndTheAppTakesNewKeys()
        {
            using var run = new AppRun();
            OpenCardMenu(run, "1020304050");
            ChangePin(run, "1234", "5678");
            BackToTheMenu(run);

            // The server forgets the keys the app still holds, so the next PIN block cannot be
            // read there.
            run.Server.UserPinKeys.Clear();
            Assert.Contains("No se pudo leer la clave, intenta de nuevo", ChangePin(run, "5678", "1357"));
            Assert.Equal("5678", Card(run, "1020304050").Pin);

            run.Screen.Back();
            // The retry succeeds because the refusal made the app take new keys; Single checks
            // there is exactly one user entry, and it holds a working key.
            Assert.Contains("Cambio de clave realizado exitosamente.", ChangePin(run, "5678", "1357"));
            Assert.Equal("1357", Card(run, "1020304050").Pin);
            Assert.NotNull(run.Server.UserPinKeys.Single().Value.Kwp);
            BackToTheMenu(run);
        }

        /// <summary>The working key is renewed after fifty uses, and both keys after ten working keys under one master key or after a day.</summary>
        [Fact]
        public void ThePinKeysAreRenewedAfterFiftyUsesTenWorkingKeysOrADay()
        {
            using var run = new AppRun();
            OpenCardMenu(run, "1020304050");
            ChangePin(run, "1234", "5678");
            BackToTheMenu(run);
            // The checks below keep reading this same PinKeys object, so they see what the server
            // has changed on it since.
            PinKeys keys = run.Server.UserPinKeys.Single().Value;
            (byte[] kek, byte[] kwp) = (keys.Kek, keys.Kwp);

            // The working key reaches its limit of fifty uses: the next change gets a new working
            // key under the same master key.
            Xamarin.Essentials.Preferences.Set("KWP_Uses", 50);
            Assert.Contains("Cambio de clave realizado exitosamente.", ChangePin(run, "5678", "1357"));
            Assert.Equal((kek, false), (keys.Kek, keys.Kwp.SequenceEqual(kwp)));
            BackToTheMenu(run);

            // Ten working keys have been issued under this master key, so the next change renews
            // the master key as well.
            Xamarin.Essentials.Preferences.Set("KWP_OF_KEK", 10);
            Assert.Contains("Cambio de clave realizado exitosamente.", ChangePin(run, "1357", "2468"));
            Assert.False(keys.Kek.SequenceEqual(kek));
            kek = keys.Kek;
            BackToTheMenu(run);

            // A date a day old counts as expired keys, so the next change again gets a new master
            // key.
            Xamarin.Essentials.Preferences.Set("KWP_USED_DATE", DateTime.Now.AddDays(-1));
            Assert.Contains("Cambio de clave realizado exitosamente.", ChangePin(run, "2468", "1234"));
            Assert.False(keys.Kek.SequenceEqual(kek));
            Assert.Equal("1234", Card(run, "1020304050").Pin);
        }
    }
}
