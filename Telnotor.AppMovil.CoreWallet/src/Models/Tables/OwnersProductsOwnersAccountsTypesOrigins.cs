using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesOrigins table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesOrigins")]
    public class OwnersProductsOwnersAccountsTypesOrigins : Table
    {
        /// <summary>
        /// OwnerProductOwnerAccountType of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// Order register value of OwnersProductsOwnersAccountsTypesOrigins
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// OwnerLabel identification value of OwnersProductsOwnersAccountsTypesOrigins
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// OwnerIcon identification value of OwnersProductsOwnersAccountsTypesOrigins
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// OwnerView identification value of OwnersProductsOwnersAccountsTypesOrigins
        /// </summary>
        public int? OwnerView { get; set; }
    }
}
