using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersProducts table
    /// </summary>
    [Table("OwnersProducts")]
    public class OwnersProducts : Table
    {

        /// <summary>
        /// Table Owner id
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// Table Product id
        /// </summary>
        public int Product { get; set; }

        /// <summary>
        /// Table IIN id
        /// </summary>
        public int IIN { get; set; }

        /// <summary>
        /// Table Name
        /// </summary>
        public string Name { get; set; }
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
