/*
 * Holds a registered account's nickname and its internal identification string.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Query
{
    public class SelectRegisteredsAccounts
    {
        public string NickName { get; set; }
        public string InternalAccountIdentification { get; set; }
    }
}
