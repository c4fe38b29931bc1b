using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes")]
    public class OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes : Table
    {

        /// <summary>
        /// OwnerProductOwnerAccountType of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// OwnerTransactionType of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerTransactionType { get; set; }
    }
}
