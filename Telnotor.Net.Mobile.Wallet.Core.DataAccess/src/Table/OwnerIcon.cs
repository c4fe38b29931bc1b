using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerIcon.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersIcons")]
    public class OwnerIcon: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public int Icon { get; set; }
    }
}
