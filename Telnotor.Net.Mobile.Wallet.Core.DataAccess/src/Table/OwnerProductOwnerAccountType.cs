using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProductOwnerAccountType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProductsOwnersAccountsTypes")]
    public class OwnerProductOwnerAccountType: Table
    {
        /// <summary>
        /// Gets or sets the owner product.
        /// </summary>
        /// <value>
        /// The owner product.
        /// </value>
        public int? OwnerProduct { get; set; }

        /// <summary>
        /// Gets or sets the owner account type.
        /// </summary>
        /// <value>
        /// The owner account type.
        /// </value>
        public int? OwnerAccountType { get; set; }
        /// <summary>
        /// Gets or sets the owner Authorizer.
        /// </summary>
        /// <value>
        /// The owner Authorizer.
        /// </value>
        public int Authorizer { get; set; }

        /// <summary>
        /// Gets or sets the id Account Product.
        /// </summary>
        /// <value>
        /// The owner Product Account Id.
        /// </value>
        public int ProductAccountId { get; set; }
    }
}
