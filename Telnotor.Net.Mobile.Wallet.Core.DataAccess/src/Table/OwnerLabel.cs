using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerLabel.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersLabels")]
    public class OwnerLabel: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public int Label { get; set; }
    }
}
