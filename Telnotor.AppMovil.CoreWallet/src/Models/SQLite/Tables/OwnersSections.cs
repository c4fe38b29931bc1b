using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersSections Table
    /// </summary>
    [Table("OwnersSections")]
    public class OwnersSections : Table
    {
        /// <summary>
        /// Owner identifier
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Section identifier
        /// </summary>
        public int Section { get; set; }

        /// <summary>
        /// Section order
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// OwnerLabel identifier
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// OwnerIcon identifier
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// OwnerView identifier
        /// </summary>
        public int? OwnerView { get; set; }

    }
}
