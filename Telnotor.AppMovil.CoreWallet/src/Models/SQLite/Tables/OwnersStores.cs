using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersStores table
    /// </summary>
    [Table("OwnersStores")]
    public class OwnersStores : Table
    {
        /// <summary>
        /// Owner of the OwnersStores
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Store of the OwnersStores
        /// </summary>
        public int Store { get; set; }

        /// <summary>
        /// URL register value of the OwnersStores
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Major version value of OwnersStores
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// Minor version value of OwnersStores
        /// </summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// Release value of OwnersStores
        /// </summary>
        public int Release { get; set; }
    }
}
