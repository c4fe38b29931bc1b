using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// TransactionType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("TransactionsTypes")]
    public class TransactionType: Table
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }
}
