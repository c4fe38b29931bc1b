using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersViewsOwnersLabels table
    /// </summary>
    [Table("OwnersViewsOwnersLabels")]
    public class OwnersViewsOwnersLabels : Table
    {
        /// <summary>
        /// OwnerView of the OwnerView in OwnersViewsOwnersLabels
        /// </summary>
        public int OwnerView { get; set; }
        /// <summary>
        /// OwnerLabel of the OwnerLabel in OwnersViewsOwnersLabels
        /// </summary>
        public int OwnerLabel { get; set; }

        /// <summary>
        /// Order of the OwnerLabel in OwnersViewsOwnersLabels
        /// </summary>
        public int Order { get; set; }
    }
}
