using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// Modelo OwnersServicesSubTypesServicesProviders.
    /// </summary>
    [Table("OwnersServicesSubTypesServicesProviders")]
    public class OwnersServicesSubTypesServicesProviders : Table
    {
        /// <summary>
        /// Id of OwnerServiceSubType
        /// </summary>
        public int OwnerServiceSubType { get; set; }
        /// <summary>
        /// Id of ServiceProvider
        /// </summary>
        public int ServiceProvider { get; set; }

        /// <summary>
        /// MinValue
        /// </summary>
        public double? MinValue { get; set; }

        /// <summary>
        /// MaxValue
        /// </summary>
        public double? MaxValue { get; set; }

        /// <summary>
        /// Multiple
        /// </summary>
        public int? Multiple { get; set; }
    }
}
