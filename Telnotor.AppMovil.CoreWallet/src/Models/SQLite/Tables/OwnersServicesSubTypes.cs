using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// Tabla OwnersServicesSubTypes
    /// </summary>
    [Table("OwnersServicesSubTypes")]
    public class OwnersServicesSubTypes : Table
    {
        /// <summary>
        /// Table Owner
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// Table ServiceSubType
        /// </summary>
        public int ServiceSubType { get; set; }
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
