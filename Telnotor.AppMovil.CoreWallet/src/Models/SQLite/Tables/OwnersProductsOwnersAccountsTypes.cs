using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypes table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypes")]
    public class OwnersProductsOwnersAccountsTypes : Table
    {
        /// <summary>
        /// OwnersProducts of the OwnersProductsOwnersAccountsTypes
        /// </summary>
        public int? OwnerProduct { get; set; }

        /// <summary>
        /// OwnersAccountsTypes of the OwnersProductsOwnersAccountsTypes
        /// </summary>
        public int? OwnerAccountType { get; set; }

        /// <summary>
        /// Authorizer of the OwnersProductsOwnersAccountsTypes
        /// </summary>
        public int Authorizer { get; set; }

        /// <summary>
        /// ProductAccountId of the OwnersProductsOwnersAccountsTypes
        /// </summary>
        public int ProductAccountId { get; set; }
    }
}
