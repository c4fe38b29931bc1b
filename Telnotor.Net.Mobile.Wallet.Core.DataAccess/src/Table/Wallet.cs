using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{

    /// <summary>
    /// Wallet Menu.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Wallet")]
    public class Wallet: Table
    {
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public int? Parent { get; set; }

        /// <summary>
        /// Gets or sets the owner object.
        /// </summary>
        /// <value>
        /// The owner object.
        /// </value>
        public int OwnerObject { get; set; }
    }
}
