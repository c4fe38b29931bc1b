using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Accounts types table
    /// </summary>
    [Table("AccountsTypes")]
    public class AccountsTypes : Table
    {
        /// <summary>
        /// Name of the accounts types
        /// </summary>
        public string Name { get; set; }
    }
}
