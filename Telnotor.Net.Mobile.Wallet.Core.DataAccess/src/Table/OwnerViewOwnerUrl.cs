using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerViewOwnerUrl.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersViewsOwnersUrls")]
    public class OwnerViewOwnerUrl: Table
    {
        /// <summary>
        /// Gets or sets the owner view.
        /// </summary>
        /// <value>
        /// The owner view.
        /// </value>
        public int OwnerView { get; set; }

        /// <summary>
        /// Gets or sets the owner URL.
        /// </summary>
        /// <value>
        /// The owner URL.
        /// </value>
        public int OwnerUrl { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order { get; set; }
    }
}
