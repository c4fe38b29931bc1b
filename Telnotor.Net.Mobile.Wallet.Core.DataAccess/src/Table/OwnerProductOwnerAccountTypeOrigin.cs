using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProductOwnerAccountTypeOrigin.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProductsOwnersAccountsTypesOrigins")]
    public class OwnerProductOwnerAccountTypeOrigin: Table
    {
        /// <summary>
        /// Gets or sets the owner product owner account type.
        /// </summary>
        /// <value>
        /// The owner product owner account type.
        /// </value>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the owner label.
        /// </summary>
        /// <value>
        /// The owner label.
        /// </value>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// Gets or sets the owner icon.
        /// </summary>
        /// <value>
        /// The owner icon.
        /// </value>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Gets or sets the owner view.
        /// </summary>
        /// <value>
        /// The owner view.
        /// </value>
        public int? OwnerView { get; set; }
    }
}
