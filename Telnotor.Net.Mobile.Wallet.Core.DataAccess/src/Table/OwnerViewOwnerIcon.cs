using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerViewOwnerIcon.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersViewsOwnersIcons")]
    public class OwnerViewOwnerIcon: Table
    {
        /// <summary>
        /// Gets or sets the owner view.
        /// </summary>
        /// <value>
        /// The owner view.
        /// </value>
        public int OwnerView { get; set; }

        /// <summary>
        /// Gets or sets the owner icon.
        /// </summary>
        /// <value>
        /// The owner icon.
        /// </value>
        public int OwnerIcon { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order { get; set; }
    }
}
