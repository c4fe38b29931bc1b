using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerTransactionType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersTransactionsTypes")]
    public class OwnerTransactionType: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }
        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        /// <value>
        /// The type of the transaction.
        /// </value>
        public int TransactionType { get; set; }
    }
}
