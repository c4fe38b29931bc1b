using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersViews table
    /// </summary>
    [Table("OwnersViews")]
    public class OwnersViews: Table
    {
        /// <summary>
        /// Owner of the Owner in Owners Views
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// View of the View in Owners View
        /// </summary>
        public int View { get; set; }
    }
}
