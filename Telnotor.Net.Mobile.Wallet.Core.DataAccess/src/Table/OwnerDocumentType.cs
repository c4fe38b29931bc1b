using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerDocumentType.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersDocumentsTypes")]
    public class OwnerDocumentType: Table
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public int Owner { get; set; }
        /// <summary>
        /// Gets or sets the document type.
        /// </summary>
        /// <value>
        /// The document type.
        /// </value>
        public int DocumentType { get; set; }
    }
}
