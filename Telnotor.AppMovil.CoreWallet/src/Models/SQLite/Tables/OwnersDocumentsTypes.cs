using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// OwnersDocumentsTypes table
    /// </summary>
    [Table("OwnersDocumentsTypes")]
    public class OwnersDocumentsTypes : Table
    {
        /// <summary>
        /// Owner of the OwnersDocumentsTypes
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Document Type of the OwnersDocumentsTypes
        /// </summary>
        public int DocumentType { get; set; }

    }
}
