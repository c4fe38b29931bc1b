// Stands in for the bank's transfers between a user's account and the accounts the user
// registered (5012 with a 2250 token, in WalletServer.Screens.cs): the destination account types
// and the origins that reach them (the OwnersProductsOwnersAccountsTypes... rows of the owner
// dataset), the transfer (0200/40/9568) from the account behind the token, the deletion of a
// registered account (DELETE registeredaccount/{id}) and the user's registered accounts as rows of
// the user's tables.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace LocalServers
{
    public sealed partial class WalletServer
    {
        /// <summary>The destination row (OwnersProductsOwnersAccountsTypesDestinations) of an account type, if it may receive transfers.</summary>
        private int? DestinationOf(string accountType)
        {
            string link = (string)tablesOwner["OwnersProductsOwnersAccountsTypes"]?.AsArray()
                .FirstOrDefault(l => l["ProductAccountId"]?.ToString() == int.Parse(accountType).ToString())?["Id"];
            JsonNode destination = tablesOwner["OwnersProductsOwnersAccountsTypesDestinations"]?.AsArray()
                .FirstOrDefault(d => d["OwnerProductOwnerAccountType"]?.ToString() == link);
            return destination == null ? null : int.Parse((string)destination["Id"]);
        }

        /// <summary>The destination rows an origin row (OwnersProductsOwnersAccountsTypesOrigins) may transfer to.</summary>
        private List<int?> DestinationsOf(string origin) =>
            (tablesOwner["OwnersProductsOwnersAccountsTypesOriginsDestinations"]?.AsArray() ?? new JsonArray())
                .Where(od => od["OwnerProductOwnerAccountTypeOrigin"]?.ToString() == origin)
                .Select(od => (int?)int.Parse(od["OwnerProductOwnerAccountTypeDestination"].ToString())).ToList();

        /// <summary>
        /// 0200/40/9568: moves AmountTran (pesos and two decimals) from the account the token was
        /// issued for to the registered account ToAcctId, which the bank credits when it holds it;
        /// each side gets its movement.
        /// </summary>
        private JsonObject Transfer(BankUser user, JsonObject message)
        {
            BankAccount origin = UseToken(user, (string)message["Token"]);
            if (origin == null)
                return Answer(message, "55", "El token no es válido, ya fue usado o venció");
            RegisteredAccount registered = RegisteredAccounts.Find(a => a.DocumentNumber == user.DocumentNumber && a.Destination != null
                && a.InternalAccountIdentification == (string)message["ToAcctId"]);
            if (registered == null)
                return Answer(message, "14", "La cuenta destino no está inscrita");
            decimal amount = Pesos(message);
            if (amount <= 0)
                return Answer(message, "13", "Monto no válido");
            if (amount > origin.Balance)
                return Answer(message, "51", "Fondos insuficientes");
            Post(origin, -amount, "40", "BILLETERA MOVIL", $"TRANSFERENCIA A {registered.Nickname.ToUpper()}", registered.InternalAccountIdentification);
            BankAccount destination = Products.SelectMany(p => p.Accounts).FirstOrDefault(a => a.Number == registered.InternalAccountIdentification);
            if (destination != null)
                Post(destination, amount, "21", "BILLETERA MOVIL", "TRANSFERENCIA RECIBIDA", origin.Number);
            return Answer(message, "00");
        }

        /// <summary>registeredaccount/{id}: the signed-in user's registration is deleted.</summary>
        private Reply DeleteRegisteredAccount(HttpListenerRequest request, string id)
        {
            BankUser user = SessionUser(request.Headers["Authorization"]);
            if (user == null)
                return Json(Failed("401"), 401);
            if (RegisteredAccounts.RemoveAll(a => a.Id.ToString() == id && a.DocumentNumber == user.DocumentNumber) == 0)
                return Json(Failed("La cuenta inscrita no existe"), 404);
            return Json(Succeeded("Cuenta eliminada", true));
        }

        /// <summary>The user's registered accounts to transfer to, as RegisteredsAccounts rows.</summary>
        private JsonArray RegisteredAccountRows(BankUser user) => new JsonArray(RegisteredAccounts
            .Where(a => a.DocumentNumber == user.DocumentNumber && a.Destination != null).Select(a => (JsonNode)new JsonObject
            {
                ["Id"] = a.Id.ToString(),
                ["OwnerProductOwnerAccountTypeDestination"] = a.Destination,
                ["InternalAccountIdentification"] = a.InternalAccountIdentification,
                ["OwnerUser"] = user.Id,
                ["Nickname"] = a.Nickname
            }).ToArray());
    }
}
