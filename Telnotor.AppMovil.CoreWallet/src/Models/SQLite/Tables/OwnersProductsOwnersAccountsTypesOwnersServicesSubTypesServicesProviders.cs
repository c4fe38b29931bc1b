using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders")]
    public class OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders : Table
    {
        /// <summary>
        /// OwnerProductOwnerAccountType of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// OwnerServiceSubTypeServiceProvider of the OwnerServiceSubTypeServiceProvider
        /// </summary>
        public int OwnerServiceSubTypeServiceProvider { get; set; }

        /// <summary>
        /// ManualOTP of the ManualOTP
        /// </summary>
        public long ManualOTP { get; set; }
    }
}
