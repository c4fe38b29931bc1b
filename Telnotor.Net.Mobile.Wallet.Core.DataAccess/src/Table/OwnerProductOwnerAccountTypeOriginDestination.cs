using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProductOwnerAccountTypeOriginDestination.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProductsOwnersAccountsTypesOriginsDestinations")]
    public class OwnerProductOwnerAccountTypeOriginDestination: Table
    {
        /// <summary>
        /// Gets or sets the owner product owner account type origin.
        /// </summary>
        /// <value>
        /// The owner product owner account type origin.
        /// </value>
        public int OwnerProductOwnerAccountTypeOrigin { get; set; }

        /// <summary>
        /// Gets or sets the owner product owner account type destination.
        /// </summary>
        /// <value>
        /// The owner product owner account type destination.
        /// </value>
        public int OwnerProductOwnerAccountTypeDestination { get; set; }
    }
}
