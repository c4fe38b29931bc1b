using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersViewsOwnersUrls table
    /// </summary>
    [Table("OwnersViewsOwnersUrls")]
    public class OwnersViewsOwnersUrls : Table
    {
        /// <summary>
        /// OwnerView of the OwnerView in OwnersViewsOwnersUrls
        /// </summary>
        public int OwnerView { get; set; }
        /// <summary>
        /// OwnerUrl of the OwnerUrl in OwnersViewsOwnersUrls
        /// </summary>
        public int OwnerUrl { get; set; }

        /// <summary>
        /// Order of the OwnerUrl in OwnersViewsOwnersUrls
        /// </summary>
        public int Order { get; set; }
    }
}
