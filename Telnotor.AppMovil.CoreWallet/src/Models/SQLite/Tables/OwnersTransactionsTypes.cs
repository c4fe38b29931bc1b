using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersTransactionsTypes table
    /// </summary>
    [Table("OwnersTransactionsTypes")]
    public class OwnersTransactionsTypes : Table
    {
        /// <summary>
        /// Owner of the Owner in the OwnersTransactionsTypes
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// TransactionType of the OwnersTransactionsTypes
        /// </summary>
        public int TransactionType { get; set; }
    }
}
