using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesOriginsDestinations table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesOriginsDestinations")]
    public class OwnersProductsOwnersAccountsTypesOriginsDestinations : Table
    {
        /// <summary>
        /// OwnerProductOwnerAccountTypeOrigin of the OwnerProductOwnerAccountTypeOrigin
        /// </summary>
        public int OwnerProductOwnerAccountTypeOrigin { get; set; }

        /// <summary>
        /// OwnerProductOwnerAccountTypeDestination of the OwnerProductOwnerAccountTypeDestination
        /// </summary>
        public int OwnerProductOwnerAccountTypeDestination { get; set; }
    }
}
