using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Labels Table
    /// </summary>
    [Table("Labels")]
    public class Labels : Table
    {
        /// <summary>
        /// Identifier label
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Text label
        /// </summary>
        public string Name { get; set; }
    }
}
