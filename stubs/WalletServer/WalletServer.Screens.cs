// Stands in for the bank's services behind the screens that only the app's navigation helpers
// open (their web pages are in data/pages.json): the registration of a bill by its reference and
// alias (0600/91/5012, confirmed by the user's one-time code of 5018; an account to transfer to
// is registered the same way with a 2250 token, see WalletServer.Transfers.cs), and getaccounts,
// which lists what the user registered, or only the accounts an origin account type reaches.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace LocalServers
{
    /// <summary>A reference or account a user registered, with its alias.</summary>
    public sealed class RegisteredAccount
    {
        public int Id { get; set; }
        public string DocumentNumber { get; set; }
        public string InternalAccountIdentification { get; set; }
        public string Nickname { get; set; }
        /// <summary>An account to transfer to: its OwnersProductsOwnersAccountsTypesDestinations row and account type (2 digits); none for a reference.</summary>
        public int? Destination { get; set; }
        public string AccountType { get; set; }
        /// <summary>The account holder's document type (acronym) and number.</summary>
        public string HolderDocumentType { get; set; }
        public string HolderDocument { get; set; }
    }

    public sealed partial class WalletServer
    {
        /// <summary>The references users registered, oldest first.</summary>
        public List<RegisteredAccount> RegisteredAccounts { get; } = new List<RegisteredAccount>();

        /// <summary>The one-time code last given to the user for an operation, if not yet used.</summary>
        public string OtpOf(string documentNumber) => otps.TryGetValue(FindUser(documentNumber), out string otp) ? otp : null;

        /// <summary>
        /// 5012: registers a reference and its alias, with the code 5018 gave the user, or an
        /// account to transfer to, with a 2250 token whose account's type is the destination's.
        /// </summary>
        private JsonObject RegisterAccount(BankUser user, JsonObject message)
        {
            BankAccount tokenAccount = UseToken(user, (string)message["Token"]);
            if (tokenAccount == null && (!otps.TryGetValue(user, out string otp) || (string)message["Token"] != otp))
                return Answer(message, "55", "El código de verificación no es válido o ya venció");
            if (tokenAccount == null)
                otps.Remove(user);
            int? destination = tokenAccount == null ? null : DestinationOf(tokenAccount.Type);
            if (tokenAccount != null && destination == null)
                return Answer(message, "12", "El tipo de cuenta no admite inscripciones");
            string reference = (string)message["FromAcctId"], nickname = (string)message["GeneralRef3"];
            if (string.IsNullOrWhiteSpace(reference) || string.IsNullOrWhiteSpace(nickname))
                return Answer(message, "12", "Faltan la referencia o el alias");
            if (RegisteredAccounts.Any(a => a.DocumentNumber == user.DocumentNumber && a.InternalAccountIdentification == reference))
                return Answer(message, "94", "La referencia ya está inscrita");
            RegisteredAccounts.Add(new RegisteredAccount
            {
                Id = RegisteredAccounts.Select(a => a.Id).DefaultIfEmpty().Max() + 1,
                DocumentNumber = user.DocumentNumber,
                InternalAccountIdentification = reference,
                Nickname = nickname,
                Destination = destination,
                AccountType = tokenAccount?.Type,
                HolderDocumentType = (string)message["GeneralRef1"],
                HolderDocument = (string)message["GeneralRef2"]
            });
            return Answer(message, "00");
        }

        /// <summary>
        /// getaccounts: the user's registrations, as a bare array; with an origin account type
        /// (idOwnerProductOwnerAccountTypeOrigin), only the accounts it may transfer to.
        /// </summary>
        private Reply GetAccounts(JsonObject body)
        {
            BankUser user = FindUser((string)body["documentNumber"]);
            if (user == null || user.DocumentType != (string)body["documentType"])
                return Json(Failed("El usuario no existe"), 404);
            List<int?> reached = body["idOwnerProductOwnerAccountTypeOrigin"] is JsonNode origin ? DestinationsOf(origin.ToString()) : null;
            return Json(new JsonArray(RegisteredAccounts.Where(a => a.DocumentNumber == user.DocumentNumber && (reached == null || reached.Contains(a.Destination))).Select(a => (JsonNode)new JsonObject
            {
                ["Id"] = a.Id.ToString(),
                ["ProductAccountId"] = a.AccountType ?? "0",
                ["InternalAccountIdentification"] = a.InternalAccountIdentification,
                ["OwnerProductAccountTypeDestination"] = (a.Destination ?? 0).ToString(),
                ["Nickname"] = a.Nickname
            }).ToArray()));
        }
    }
}
