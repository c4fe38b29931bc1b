using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// OwnersProductsOwnersAccountsTypesDestinations table
    /// </summary>
    [Table("OwnersProductsOwnersAccountsTypesDestinations")]
    public class OwnersProductsOwnersAccountsTypesDestinations : Table
    {
        /// <summary>
        /// OwnerProduct of the OwnerProductOwnerAccountType
        /// </summary>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// Order register value of OwnersProductsOwnersAccountsTypesDestinations
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// OwnerLabel identification value of OwnersProductsOwnersAccountsTypesDestinations
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// OwnerIcon identification value of OwnersProductsOwnersAccountsTypesDestinations
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// OwnerView identification value of OwnersProductsOwnersAccountsTypesDestinations
        /// </summary>
        public int? OwnerView { get; set; }
    }
}
