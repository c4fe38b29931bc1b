using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersAccountsTypes table
    /// </summary>
    [Table("OwnersAccountsTypes")]
    public class OwnersAccountsTypes : Table
    {
        /// <summary>
        /// Owner of the OwnersAccountsTypes
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Account Type of the OwnersAccountsTypes
        /// </summary>
        public int AccountType { get; set; }

        /// <summary>
        /// Name register value of the OwnersAccountsTypes
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Order register value of OwnersAccountsTypes
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// OwnerLabel identification value of OwnersAccountsTypes
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// OwnerIcon identification value of OwnersAccountsTypes
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// OwnerView identification value of OwnersAccountsTypes
        /// </summary>
        public int? OwnerView { get; set; }
        /// <summary>
        /// OwnerSection identification value of OwnersAccountsTypes
        /// </summary>
        public int? OwnerSection { get; set; }
    }
}
