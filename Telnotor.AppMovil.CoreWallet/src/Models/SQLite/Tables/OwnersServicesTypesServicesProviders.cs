using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersServicesTypesServicesProviders table
    /// </summary>
    [Table("OwnersServicesTypesServicesProviders")]
    public class OwnersServicesTypesServicesProviders : Table
    {
        /// <summary>
        /// OwnerServiceTypes of the OwnersServicesTypesServicesProviders
        /// </summary>
        public int OwnerServiceType { get; set; }

        /// <summary>
        /// ServiceProvider of the OwnersServicesTypesServicesProviders
        /// </summary>
        public int? ServiceProvider { get; set; }

        /// <summary>
        /// MinValue register value of OwnerServiceTypes
        /// </summary>
        public double? MinValue { get; set; }

        /// <summary>
        /// MaxValue register value of OwnerServiceTypes
        /// </summary>
        public double? MaxValue { get; set; }

        /// <summary>
        /// Multiple register value of OwnerServiceTypes
        /// </summary>
        public int? Multiple { get; set; }
    }
}
