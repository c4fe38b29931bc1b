// Stands in for the bank's recharge and bill-collection networks behind the wallet server
// (data/payments.json): the phone recharge (0200/00/9570) through the operator named in Payee,
// within the operator's range, paid with a 2250 token; the invoices by biller and reference,
// their consult (0200/32/9002), their payment with a token (0200/50/9569) and the receipt of a
// payment (0200/32/9003).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace LocalServers
{
    /// <summary>A mobile operator that takes recharges: the values it allows, in pesos.</summary>
    public sealed class BankOperator
    {
        /// <summary>The operator's service provider id in the owner dataset (the message's Payee).</summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Multiple { get; set; }
    }

    /// <summary>An invoice a biller collects through the bank, and its payment once paid.</summary>
    public sealed class BankInvoice
    {
        /// <summary>The biller's service provider id in the owner dataset (the message's Payee).</summary>
        public string Provider { get; set; }
        public string Biller { get; set; }
        public string Reference { get; set; }
        /// <summary>The collection agreement's code, printed on the receipt.</summary>
        public string Agreement { get; set; }
        /// <summary>In pesos.</summary>
        public decimal Amount { get; set; }
        public bool Paid { get; set; }
        public string PaidBy { get; set; }
        public DateTime? PaidAt { get; set; }
        public string Receipt { get; set; }
        public string Terminal { get; set; }
        public string Authorization { get; set; }
    }

    public sealed class BankPayments
    {
        public List<BankOperator> Operators { get; set; } = new List<BankOperator>();
        public List<BankInvoice> Invoices { get; set; } = new List<BankInvoice>();
    }

    public sealed partial class WalletServer
    {
        /// <summary>The operators and invoices (data/payments.json).</summary>
        public BankPayments Payments { get; }

        /// <summary>The message's AmountTran in pesos (it carries two decimals); 0 when it is not a number.</summary>
        private static decimal Pesos(JsonObject message) => decimal.TryParse((string)message["AmountTran"], out decimal cents) ? cents / 100 : 0;

        private BankInvoice InvoiceOf(JsonObject message) =>
            Payments.Invoices.Find(i => i.Provider == ((string)message["Payee"])?.Trim() && i.Reference == (string)message["GeneralRef1"]);

        /// <summary>The decline of a consult or payment of the invoice: none, or paid already; null when it can be paid.</summary>
        private static JsonObject Unpayable(BankInvoice invoice, JsonObject message) =>
            invoice == null ? Answer(message, "14", "No existe una factura con esa referencia")
            : invoice.Paid ? Answer(message, "12", "La factura ya fue pagada") : null;

        /// <summary>9570: recharges the phone in GeneralRef1 with the operator in Payee, debiting the token's account.</summary>
        private JsonObject PhoneRecharge(BankUser user, JsonObject message)
        {
            BankOperator mobileOperator = Payments.Operators.Find(o => o.Id == ((string)message["Payee"])?.Trim());
            if (mobileOperator == null)
                return Answer(message, "14", "Operador móvil no disponible");
            decimal amount = Pesos(message);
            if (amount < mobileOperator.MinValue || amount > mobileOperator.MaxValue || amount % mobileOperator.Multiple != 0)
                return Answer(message, "13", $"Valor de recarga no permitido para {mobileOperator.Name}");
            string phone = (string)message["GeneralRef1"];
            if (phone?.Length != 10 || !phone.All(char.IsDigit))
                return Answer(message, "12", "Número de celular no válido");
            BankAccount account = UseToken(user, (string)message["Token"]);
            if (account == null)
                return Answer(message, "55", "El token no es válido o ya venció");
            if (account.Balance < amount)
                return Answer(message, "51", "Fondos insuficientes");
            Post(account, -amount, "00", mobileOperator.Name, "RECARGA CELULAR " + phone, phone);
            return Answer(message, "00");
        }

        /// <summary>9002: the amount due of the biller's invoice with the reference, as 12 digits with two decimals.</summary>
        private JsonObject ConsultInvoice(BankUser user, JsonObject message)
        {
            BankInvoice invoice = InvoiceOf(message);
            if (Unpayable(invoice, message) is JsonObject decline)
                return decline;
            var reply = Answer(message, "00");
            reply["AmountTran"] = Number(invoice.Amount * 100, 12);
            return reply;
        }

        /// <summary>9569: pays the invoice in full from the token's account and gives its receipt number.</summary>
        private JsonObject PayInvoice(BankUser user, JsonObject message)
        {
            BankInvoice invoice = InvoiceOf(message);
            if (Unpayable(invoice, message) is JsonObject decline)
                return decline;
            if (Pesos(message) != invoice.Amount)
                return Answer(message, "13", "El valor no corresponde al de la factura");
            BankAccount account = UseToken(user, (string)message["Token"]);
            if (account == null)
                return Answer(message, "55", "El token no es válido o ya venció");
            if (account.Balance < invoice.Amount)
                return Answer(message, "51", "Fondos insuficientes");
            BankMovement movement = Post(account, -invoice.Amount, "50", invoice.Biller, "PAGO FACTURA " + invoice.Reference, invoice.Reference);
            invoice.Paid = true;
            invoice.PaidBy = user.DocumentNumber;
            invoice.PaidAt = DateTime.Now;
            invoice.Receipt = Digits(10);
            invoice.Terminal = (string)message["TerminalId"];
            invoice.Authorization = movement.Authorization;
            var reply = Answer(message, "00");
            reply["TransmissionDateTime"] = invoice.PaidAt.Value.ToString("MMddHHmmss");
            reply["SequenceNum"] = movement.Authorization;
            reply["ReceiptNum"] = invoice.Receipt;
            return reply;
        }

        /// <summary>9003: the receipt of the user's payment with the receipt number in GeneralRef1, as "key:value|..." text.</summary>
        private JsonObject InvoiceTicket(BankUser user, JsonObject message)
        {
            BankInvoice invoice = Payments.Invoices.Find(i => i.Receipt != null && i.Receipt == (string)message["GeneralRef1"] && i.PaidBy == user.DocumentNumber);
            if (invoice == null)
                return Answer(message, "14", "No existe un pago con ese comprobante");
            var reply = Answer(message, "00");
            reply["Ticket"] = string.Join("|", "encabezado:Bienestar Andino", "titulo:Pago " + invoice.Biller, $"fecha:{invoice.PaidAt:dd/MM/yyyy}",
                $"hora:{invoice.PaidAt:HH:mm:ss}", "terminal:" + invoice.Terminal, "codigoconvenio:" + invoice.Agreement, "referencia1:" + invoice.Reference,
                "referencia2:", "valor:" + (long)invoice.Amount, "transaccion:" + invoice.Authorization);
            return reply;
        }
    }
}
