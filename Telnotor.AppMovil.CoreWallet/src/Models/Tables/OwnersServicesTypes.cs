using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Tabla OwnersServicesTypes
    /// </summary>
    [Table("OwnersServicesTypes")]
    public class OwnersServicesTypes : Table
    {
        /// <summary>
        /// Table Owner
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// Table ServiceType
        /// </summary>
        public int ServiceType { get; set; }
        /// <summary>
        /// Table Order
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Table OwnerLabel
        /// </summary>
        public int? OwnerLabel { get; set; }
        /// <summary>
        /// Table OwnerIcon
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Table OwnerView
        /// </summary>
        public int? OwnerView { get; set; }

        /// <summary>
        /// Table OwnerSection
        /// </summary>
        public int? OwnerSection { get; set; }
    }
}
