/*
 * Covers the two payment flows opened from the home page, a phone recharge and a utility bill, end
 * to end. Shared helpers sign the user in, open the page and fill its pickers and entries. Each
 * test then checks the summary text on screen and the state kept by the test server: balances, the
 * last movement, invoices and the outbox. Balances are checked against the 350,000 the debit
 * account starts with, and an amount is subtracted only when a payment goes through.
 */
using System.Linq;
using BilleteraMovil.Helpers.Utilities;
using Host;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>A phone recharge, and a utility bill consulted, paid and its receipt.</summary>
    public class PaymentTests
    {
        /// <summary>Picks the debit card and its first account (Subsidio familiar) in the page's product and account pickers.</summary>
        static void PickDebitAccount(AppRun run)
        {
            run.Screen.Tap("Indica el producto");
            // Pick(1) chooses the first item of the open picker.
            run.Screen.Pick(1);
            // The account list is ready once the card's balances are kept and the loading popup is gone.
            bool kept = false;
            run.Screen.WaitFor(text =>
            {
                // The cached accounts are read on the main thread, on every check the wait makes.
                HostPlatform.Run(() => kept = UtilitiesCachedData.GetAccountsAssociatedToUserProduct() != null);
                return kept && !text.Contains("-- popup");
            }, 30);
            run.Screen.Tap("Indica la cuenta");
            run.Screen.Pick(1);
        }

        /// <summary>Opens the phone recharge from the home and chooses the account, the operator (1 Conecta Celular, 2 Móvil Andina), the phone and the value.</summary>
        static void FillRecharge(AppRun run, int mobileOperator, int value)
        {
            run.StartLoggedIn();
            run.Screen.Tap("Recargas");
            run.Screen.Tap("Recarga de celular");
            run.Screen.WaitFor(text => text.Contains("Recarga tu celular"), 30);
            PickDebitAccount(run);
            run.Screen.Tap("Indica el operador");
            run.Screen.Pick(mobileOperator);
            run.Screen.Type("Número celular", "3001234567");
            // "$0" is the value picker's label until a value is chosen. The value argument is the
            // index of the item picked there.
            run.Screen.Tap("$0");
            run.Screen.Pick(value);
            run.Screen.Tap("Recargar");
        }

        [Fact]
        public void APhoneIsRechargedWithTheTokenAndTheAccountShowsTheLowerBalance()
        {
            using var run = new AppRun();
            // Operator 2 with the second value gives the $10,000 recharge that the summary
            // expects.
            FillRecharge(run, mobileOperator: 2, value: 2);
            // TypeToken enters the token the payment asks for. It is the step that separates a
            // completed payment from the refused one in the next test.
            run.TypeToken();

            string summary = run.Screen.WaitFor(text => text.Contains("Recarga Celular Exitosa") && text.Contains("fue recargada exitosamente"), 30);
            Assert.Matches(@"Valor\s+\$10,000\s+Información de la recarga\s+Móvil Andina\s+3001234567\s+Información del producto origen\s+Tarjeta Naranja\s+Subsidio familiar", summary);
            // Back closes what covers the summary, so that Aceptar can be tapped.
            run.Screen.Back();
            run.Screen.Tap("Aceptar");
            // The option's survey opens over the home; its answer reaches the server.
            run.Screen.WaitFor(text => text.Contains("entry calificacion (De 1 a 5)"), 30);
            run.Screen.Type("calificacion", "5");
            run.Screen.Tap("Enviar");
            // The wait polls the server's recorded answers rather than the screen, because the
            // answer is confirmed only on the server side.
            run.Screen.WaitFor(text => run.Server.SurveyAnswers.Contains("5"), 30);
            run.Screen.Tap("SfButton");
            run.Screen.WaitFor(text => text.Contains("tabs: Inicio* | Mi Perfil"), 30);
            run.Screen.Tap("Débito");
            // The balance falls by the recharge: 350,000 − 10,000 = 340,000. The wait also
            // requires the loading text to be gone, so the balance read is the reloaded one.
            run.Screen.WaitFor(text => text.Contains("Cuenta: 3001020304") && text.Contains("$340,000") && !text.Contains("Cargando..."), 30);
            // The server's last movement on that account must describe the recharge along with the
            // phone number.
            Assert.Equal("RECARGA CELULAR 3001234567", run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).Accounts[0].Movements.Last().Description);
        }

        [Fact]
        public void ARechargeValueOutsideTheOperatorsRangeIsRefused()
        {
            using var run = new AppRun();
            FillRecharge(run, mobileOperator: 1, value: 2);

            // \D* accepts any currency sign before the amount, and [.,] accepts either thousands
            // separator.
            run.Screen.WaitFor(text => System.Text.RegularExpressions.Regex.IsMatch(text,
                @"Tarifa no permitida\. Recuerda, podrás recargar tu linea Conecta Celular con mínimo \D*3[.,]000, máximo \D*20[.,]000 y valores múltiples de \D*1[.,]000"), 10);
            // The refusal comes before any token is sent: the outbox holds no token message and
            // the balance stays 350,000.
            Assert.DoesNotContain(run.Server.Outbox, sms => sms.Contains("token"));
            Assert.Equal(350000, run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).Accounts[0].Balance);
        }

        /// <summary>Opens the bill payment from the home, picks Energía del Sur and consults the reference.</summary>
        static void ConsultBill(AppRun run, string reference)
        {
            run.StartLoggedIn();
            run.Screen.Tap("Facturas");
            run.Screen.Tap("Energía del Sur");
            run.Screen.Type("txtReferenceNumber", reference);
            // Callers wait for the server's answer to the consult themselves, since a reference
            // can lead either to the payment page or to a decline.
            run.Screen.Tap("Consultar factura");
        }

        [Fact]
        public void ABillIsConsultedPaidWithTheTokenAndItsReceiptOpens()
        {
            using var run = new AppRun();
            ConsultBill(run, "1002003001");

            // The page must show the amount the server holds for the reference, 85,400.00. The
            // wait also requires the loading popup to be gone, so the account pickers can be used.
            string consulted = run.Screen.WaitFor(text => text.Contains("Paga tu factura") && !text.Contains("-- popup"), 30);
            Assert.Matches(@"Servicio\s+Pago de facturas\s+Proveedor\s+Energía del Sur\s+Número de referencia\s+1002003001\s+Valor a pagar\s+entry  \(Valor a pagar\): \$85,400\.00", consulted);
            PickDebitAccount(run);
            run.Screen.Tap("Pagar");
            run.TypeToken();

            string summary = run.Screen.WaitFor(text => text.Contains("Ver soporte del pago"), 30);
            // The server's invoice gives the authorization number that both the summary and the
            // receipt must show.
            var invoice = run.Server.Payments.Invoices.Find(i => i.Reference == "1002003001");
            Assert.True(invoice.Paid);
            Assert.Matches($@"Pago exitoso!\s+\$85,400\.00\s+Información de pago\s+Número de transacción:\s+{invoice.Authorization}[\s\S]*Pago de factura 1002003001 en Energía del Sur", summary);
            // 350,000 − 85,400 = 264,600 left in the account that paid.
            Assert.Equal(264600, run.Server.Products.Find(p => p.Document == "1020304050" && p.Product == 3).Accounts[0].Balance);
            run.Screen.Tap("Ver soporte del pago");
            string receipt = run.Screen.WaitFor(text => text.Contains("Detalle factura"), 30);
            Assert.Matches($@"Corresponsal bancario:\s+Bienestar Andino\s+Número de transacción:\s+{invoice.Authorization}[\s\S]*Código de Convenio:\s+7709998011[\s\S]*Número de referencia\s+1002003001\s+Monto factura\s+\$85,400", receipt);
        }

        [Fact]
        public void ConsultingABillAlreadyPaidShowsTheServersAnswer()
        {
            using var run = new AppRun();
            ConsultBill(run, "1002003002");

            run.Screen.WaitFor(text => text.Contains("Transacción declinada: la factura ya fue pagada."), 30);
            // Show() returns the current screen text, and the pay page must never have opened.
            Assert.DoesNotContain("Paga tu factura", run.Screen.Show());
        }
    }
}
