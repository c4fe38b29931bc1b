// Stands in for the bank's services behind the screens that only the app's navigation helpers
// open (their web pages are in data/pages.json): the registration of a bill by its reference and
// alias (0600/91/5012, confirmed by the user's one-time code of 5018), and getaccounts, which
// lists what the user registered.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace LocalServers
{
    /// <summary>A reference a user registered, with its alias.</summary>
    public sealed class RegisteredAccount
    {
        public int Id { get; set; }
        public string DocumentNumber { get; set; }
        public string InternalAccountIdentification { get; set; }
        public string Nickname { get; set; }
    }

    public sealed partial class WalletServer
    {
        /// <summary>The references users registered, oldest first.</summary>
        public List<RegisteredAccount> RegisteredAccounts { get; } = new List<RegisteredAccount>();

        /// <summary>The one-time code last given to the user for an operation, if not yet used.</summary>
        public string OtpOf(string documentNumber) => otps.TryGetValue(FindUser(documentNumber), out string otp) ? otp : null;

        /// <summary>5012: registers a reference and its alias, with the code 5018 gave the user.</summary>
        private JsonObject RegisterAccount(BankUser user, JsonObject message)
        {
            if (!otps.TryGetValue(user, out string otp) || (string)message["Token"] != otp)
                return Answer(message, "55", "El código de verificación no es válido o ya venció");
            otps.Remove(user);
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
                Nickname = nickname
            });
            return Answer(message, "00");
        }

        /// <summary>getaccounts: the user's registered references, as a bare array.</summary>
        private Reply GetAccounts(JsonObject body)
        {
            BankUser user = FindUser((string)body["documentNumber"]);
            if (user == null || user.DocumentType != (string)body["documentType"])
                return Json(Failed("El usuario no existe"), 404);
            return Json(new JsonArray(RegisteredAccounts.Where(a => a.DocumentNumber == user.DocumentNumber).Select(a => (JsonNode)new JsonObject
            {
                ["Id"] = a.Id.ToString(),
                ["ProductAccountId"] = "0",
                ["InternalAccountIdentification"] = a.InternalAccountIdentification,
                ["OwnerProductAccountTypeDestination"] = "0",
                ["Nickname"] = a.Nickname
            }).ToArray()));
        }
    }
}
