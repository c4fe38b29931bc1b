using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Documents types table
    /// </summary>
    [Table("DocumentsTypes")]
    public class DocumentsTypes : Table
    {
        /// <summary>
        /// Acronym of the documents types
        /// </summary>
        public string Acronym { get; set; }
        /// <summary>
        /// Name of the documents types
        /// </summary>
        public string Name { get; set; }
    }
}
