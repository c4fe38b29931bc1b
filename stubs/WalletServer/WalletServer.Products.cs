// Stands in for the bank's card and account system behind the wallet server: the users' products
// (data/bank.json: product 3, the debit card with its accounts, and product 4, the revolving
// credit), the card's data and status (5021), the accounts with their balances (0200/39), an
// account's movements (200/38), the card's block (0600/90) and unblock with the user's one-time
// code (5016), and the tokens (2250) that a money transaction spends on the account they name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace LocalServers
{
    /// <summary>A user's product at the bank: its card and its accounts.</summary>
    public sealed class BankProduct
    {
        /// <summary>The card statuses by code; the code names the card's Controls row in the owner dataset.</summary>
        public static readonly IReadOnlyDictionary<string, string> Statuses = new Dictionary<string, string>
        {
            ["01"] = "ACTIVA", ["02"] = "BLOQUEO TRANSACCIONAL", ["03"] = "POR IMPRIMIR", ["04"] = "INACTIVA"
        };

        /// <summary>The holder's document number.</summary>
        public string Document { get; set; }
        /// <summary>The product id of the owner dataset: 3 the debit card, 4 the revolving credit.</summary>
        public int Product { get; set; }
        /// <summary>The card number; none for a product without a card.</summary>
        public string Pan { get; set; }
        public string StatusCode { get; set; }
        [JsonIgnore]
        public string Status => Statuses[StatusCode];
        /// <summary>The card's expiry, yyMM.</summary>
        public string Expiry { get; set; }
        public string Pin { get; set; }
        public List<BankAccount> Accounts { get; set; } = new List<BankAccount>();
    }

    /// <summary>An account of a product; a credit account has a limit.</summary>
    public sealed class BankAccount
    {
        public string Number { get; set; }
        /// <summary>Two digits: the account type's ProductAccountId in the owner dataset.</summary>
        public string Type { get; set; }
        public string Description { get; set; }
        /// <summary>What the user can spend, in pesos (of a credit account: the quota left).</summary>
        public decimal Balance { get; set; }
        public string Currency { get; set; } = "170";
        public string StateCode { get; set; } = "001";
        public string State { get; set; } = "ACTIVA";
        public decimal? Limit { get; set; }
        public decimal MinimumPayment { get; set; }
        public decimal FullPayment { get; set; }
        /// <summary>The next payment's date, yyyyMMdd.</summary>
        public string NextPayment { get; set; }
        /// <summary>Oldest first.</summary>
        public List<BankMovement> Movements { get; set; } = new List<BankMovement>();
    }

    public sealed class BankMovement
    {
        /// <summary>yyyyMMddHHmmss.</summary>
        public string Date { get; set; }
        /// <summary>The transaction type: "40" a transfer, "00" a purchase, "01" a withdrawal, "21" a deposit.</summary>
        public string Type { get; set; }
        /// <summary>In pesos.</summary>
        public decimal Amount { get; set; }
        public string To { get; set; }
        public string Authorization { get; set; }
        public string Place { get; set; }
        public string Description { get; set; }
    }

    public sealed partial class WalletServer
    {
        /// <summary>A token 2250 gave: its user, the account it spends on and until when.</summary>
        private sealed class IssuedToken
        {
            public BankUser User;
            public BankAccount Account;
            public string Code;
            public DateTime Expires;
        }

        /// <summary>The users' products (data/bank.json).</summary>
        public List<BankProduct> Products { get; }

        private readonly List<IssuedToken> tokens = new List<IssuedToken>();

        /// <summary>The user's product whose authorizer has the message's InstitutionId.</summary>
        private BankProduct ProductOf(BankUser user, JsonObject message)
        {
            string authorizer = (string)tablesOwner["Authorizers"]?.AsArray().FirstOrDefault(a => a["InstitutionId"]?.ToString() == (string)message["InstitutionId"])?["Id"];
            JsonNode link = tablesOwner["OwnersProductsOwnersAccountsTypes"]?.AsArray().FirstOrDefault(l => l["Authorizer"]?.ToString() == authorizer);
            JsonNode owned = tablesOwner["OwnersProducts"]?.AsArray().FirstOrDefault(o => o["Id"]?.ToString() == link?["OwnerProduct"]?.ToString());
            return Products.Find(p => p.Document == user.DocumentNumber && p.Product.ToString() == owned?["Product"]?.ToString());
        }

        private static string Field(string text, int width) => (text ?? "").PadRight(width).Substring(0, width);

        private static string Number(decimal amount, int width) => ((long)amount).ToString().PadLeft(width, '0');

        /// <summary>5021: the card number, and "code status(30)expiry(4)".</summary>
        private JsonObject ProductInfo(BankUser user, JsonObject message)
        {
            BankProduct product = ProductOf(user, message);
            if (product == null)
                return Answer(message, "14", "Producto no disponible");
            var reply = Answer(message, "00");
            reply["Pan"] = product.Pan;
            reply["AdditionalData"] = $"{product.StatusCode} {Field(product.Status, 30)}{product.Expiry}";
            return reply;
        }

        /// <summary>0200/39: one record per account, debit "D" of 106 characters, credit "C" of 141.</summary>
        private JsonObject ProductAccounts(BankUser user, JsonObject message)
        {
            BankProduct product = ProductOf(user, message);
            if (product == null)
                return Answer(message, "14", "Producto no disponible");
            var reply = Answer(message, "00");
            reply["AdditionalData"] = string.Concat(product.Accounts.Select(a =>
                (a.Limit == null ? "D" : "C") + Field(a.Number, 28) + Field(a.Type, 2) + Field(a.Description, 30) + Field(a.StateCode, 3) + Field(a.State, 30)
                + (a.Limit == null ? Number(a.Balance, 9) + Field(a.Currency, 3)
                    : Number(a.Limit.Value, 9) + Number(a.Balance, 9) + Number(a.MinimumPayment, 9) + Number(a.FullPayment, 9) + Field(a.Currency, 3) + Field(a.NextPayment, 8))));
            return reply;
        }

        /// <summary>
        /// 200/38: the movements of the account of type FromAcctType, newest first, as
        /// "account~movement~...~" with the '|' fields where the app reads them (date, type,
        /// accounts, amount with two decimals, authorization, place, description).
        /// </summary>
        private JsonObject AccountMovements(BankUser user, JsonObject message)
        {
            BankProduct product = ProductOf(user, message);
            BankAccount account = product?.Accounts.Find(a => a.Type == (string)message["FromAcctType"]);
            if (account == null)
                return Answer(message, "14", "Cuenta no disponible");
            if (product.Status != "ACTIVA")
                return Answer(message, "62", "El producto debe estar en estado ACTIVA para ver sus movimientos");
            var reply = Answer(message, "00");
            reply["AdditionalData"] = account.Number + "~" + string.Concat(Enumerable.Reverse(account.Movements).Select((m, i) => string.Join("|",
                i + 1, m.Date, "", m.Type, account.Number, m.To, Number(m.Amount * 100, 12), account.Currency, account.Number, m.To, m.Authorization, "", m.Place, "0", m.Description) + "~"));
            return reply;
        }

        /// <summary>0600/90: blocks the active card that the message names.</summary>
        private JsonObject BlockCard(BankUser user, JsonObject message)
        {
            BankProduct product = ProductOf(user, message);
            if (product?.Pan == null || product.Pan != (string)message["Pan"] || product.Expiry != (string)message["CardExpiryDate"])
                return Answer(message, "14", "Tarjeta no válida");
            if (product.Status != "ACTIVA")
                return Answer(message, "05", "La tarjeta no está activa");
            product.StatusCode = "02";
            return Answer(message, "00");
        }

        /// <summary>
        /// 5016: with the user's last one-time code (5018), a blocked card becomes active again and
        /// a card to be printed becomes inactive (to be activated); the code is used up.
        /// </summary>
        private JsonObject UnblockCard(BankUser user, JsonObject message)
        {
            if (!otps.TryGetValue(user, out string otp) || otp != (string)message["OTP"])
                return Answer(message, "55", "Código de verificación incorrecto");
            BankProduct product = ProductOf(user, message);
            if (product?.Pan == null || (product.StatusCode != "02" && product.StatusCode != "03"))
                return Answer(message, "05", "La tarjeta no está bloqueada");
            otps.Remove(user);
            product.StatusCode = product.StatusCode == "02" ? "01" : "04";
            var reply = Answer(message, "00");
            reply["ReceiptNum"] = Digits(8);
            return reply;
        }

        /// <summary>2250: a six-digit token for the user's account of type ProductAcctId, good for 30 minutes and one use, also sent to the user's phone.</summary>
        private JsonObject GenerateToken(BankUser user, JsonObject message)
        {
            BankAccount account = Products.Where(p => p.Document == user.DocumentNumber).SelectMany(p => p.Accounts)
                .FirstOrDefault(a => a.Type == (string)message["ProductAcctId"]);
            if (account == null)
                return Answer(message, "14", "Cuenta no disponible");
            var token = new IssuedToken { User = user, Account = account, Code = Digits(6), Expires = DateTime.UtcNow.AddMinutes(30) };
            tokens.Add(token);
            SendText(user.Phone, $"Tu token es {token.Code}");
            var reply = Answer(message, "00");
            reply["Token"] = token.Code;
            return reply;
        }

        /// <summary>The account a token of the user's was issued for, using the token up; null for a wrong, used or expired token.</summary>
        private BankAccount UseToken(BankUser user, string code)
        {
            IssuedToken token = tokens.Find(t => t.User == user && t.Code == code && t.Expires > DateTime.UtcNow);
            tokens.Remove(token);
            return token?.Account;
        }

        /// <summary>Adds the amount to the account's balance (a negative amount debits it) and records the movement.</summary>
        private BankMovement Post(BankAccount account, decimal amount, string type, string place, string description, string to = null)
        {
            account.Balance += amount;
            var movement = new BankMovement
            {
                Date = DateTime.Now.ToString("yyyyMMddHHmmss"), Type = type, Amount = Math.Abs(amount), To = to,
                Authorization = Digits(6), Place = place, Description = description
            };
            account.Movements.Add(movement);
            return movement;
        }
    }
}
