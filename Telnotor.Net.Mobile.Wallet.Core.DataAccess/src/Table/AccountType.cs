using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// AccountType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("AccountsTypes")]
    public class AccountType: Table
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
