using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerViewOwnerLabel.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersViewsOwnersLabels")]
    public class OwnerViewOwnerLabel: Table
    {
        /// <summary>
        /// Gets or sets the owner view.
        /// </summary>
        /// <value>
        /// The owner view.
        /// </value>
        public int OwnerView { get; set; }

        /// <summary>
        /// Gets or sets the owner label.
        /// </summary>
        /// <value>
        /// The owner label.
        /// </value>
        public int OwnerLabel { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order { get; set; }
    }
}
