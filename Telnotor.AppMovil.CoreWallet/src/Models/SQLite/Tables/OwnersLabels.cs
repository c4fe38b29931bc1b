using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersLabels Table
    /// </summary>
    [Table("OwnersLabels")]
    public class OwnersLabels : Table
    {
        /// <summary>
        /// Owner identifier
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Label identifier
        /// </summary>
        public int Label { get; set; }
    }
}
