using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders")]
    public class OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders : Table
    {
        /// <summary>
        /// OwnerProductOwnerAccountType of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// OwnerServiceTypeServiceProvider of the OwnerServiceTypeServiceProvider
        /// </summary>
        public int OwnerServiceTypeServiceProvider { get; set; }

        /// <summary>
        /// ManualOTP of the ManualOTP
        /// </summary>
        public long ManualOTP { get; set; }

    }
}
