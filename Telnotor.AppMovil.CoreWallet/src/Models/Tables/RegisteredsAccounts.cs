using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// RegisteredsAccounts table
    /// </summary>
    [Table("RegisteredsAccounts")]
    public class RegisteredsAccounts : Table
    {
        /// <summary>
        /// OwnerProductOwnerAccountTypeDestination of the account
        /// </summary>
        public int OwnerProductOwnerAccountTypeDestination { get; set; }

        /// <summary>
        /// InternalAccountIdentification of the account
        /// </summary>
        public string InternalAccountIdentification { get; set; }

        /// <summary>
        /// OwnerUser of the account
        /// </summary>
        public int OwnerUser { get; set; }

        /// <summary>
        /// Nickname of the account
        /// </summary>
        public string Nickname { get; set; }
    }
}
