using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProductOwnerAccountTypeOwnerTransactionType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes")]
    public class OwnerProductOwnerAccountTypeOwnerTransactionType: Table
    {
        /// <summary>
        /// Gets or sets the owner product owner account type.
        /// </summary>
        /// <value>
        /// The owner product owner account type.
        /// </value>
        public int OwnerProductOwnerAccountType { get; set; }
        /// <summary>
        /// Gets or sets the owner transaction type.
        /// </summary>
        /// <value>
        /// The owner transaction type.
        /// </value>
        public int OwnerTransactionType { get; set; }
    }
}
