using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerAccountType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersAccountsTypes")]
    public class OwnerAccountType: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }

        /// <summary>
        /// Gets or sets the type of the account.
        /// </summary>
        /// <value>
        /// The type of the account.
        /// </value>
        public int AccountType { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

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

        /// <summary>
        /// Gets or sets the owner section.
        /// </summary>
        /// <value>
        /// The owner section.
        /// </value>
        public int? OwnerSection { get; set; }
    }
}
