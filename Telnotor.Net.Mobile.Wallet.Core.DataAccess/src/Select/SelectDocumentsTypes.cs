using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Telnotor.Net.Mobile.Wallet.Core.Utilities;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectDocumentsTypes.
    /// </summary>
    internal class SelectDocumentsTypes
    {
        /// <summary>
        /// Gets or sets the identifier owners documents types.
        /// </summary>
        /// <value>
        /// The identifier owners documents types.
        /// </value>
        public int IdOwnersDocumentsTypes { get; set; }
        /// <summary>
        /// Gets or sets the identifier document type.
        /// </summary>
        /// <value>
        /// The identifier document type.
        /// </value>
        public int IdDocumentType { get; set; }
        /// <summary>
        /// Gets or sets the name of the document type.
        /// </summary>
        /// <value>
        /// The name of the document type.
        /// </value>
        public string NameDocumentType { get; set; }
        /// <summary>
        /// Gets or sets the acronym.
        /// </summary>
        /// <value>
        /// The acronym.
        /// </value>
        public string Acronym { get; set; }
    }
}
