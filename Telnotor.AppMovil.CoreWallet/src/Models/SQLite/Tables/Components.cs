using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// Components Table
    /// </summary>
    [Table("Components")]
    public class Components : Table
    {
        /// <summary>
        /// Identifier componentes
        /// </summary>
        public string Name { get; set; }
    }
}
