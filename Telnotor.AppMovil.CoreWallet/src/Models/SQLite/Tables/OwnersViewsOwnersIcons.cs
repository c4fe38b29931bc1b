using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersViewsOwnersIcons table
    /// </summary>
    [Table("OwnersViewsOwnersIcons")]
    public class OwnersViewsOwnersIcons : Table
    {
        /// <summary>
        /// OwnerView of the OwnerView in OwnersViewsOwnersIcons
        /// </summary>
        public int OwnerView { get; set; }
        /// <summary>
        /// OwnerIcon of the OwnerIcon in OwnersViewsOwnersIcons
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Order of the OwnerIcon in OwnersViewsOwnersIcons
        /// </summary>
        public int Order { get; set; }
    }
}
