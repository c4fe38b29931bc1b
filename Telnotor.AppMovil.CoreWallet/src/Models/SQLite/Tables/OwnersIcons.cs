using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersIcons Table
    /// </summary>
    [Table("OwnersIcons")]
    public class OwnersIcons : Table
    {
        /// <summary>
        /// Owner identifier
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Icons identifier
        /// </summary>
        public int Icon { get; set; }

    }
}
