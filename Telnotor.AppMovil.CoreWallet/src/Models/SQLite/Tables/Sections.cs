using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{ 
    /// <summary>
    /// Sections Table
    /// </summary>
    [Table("Sections")]
    public class Sections : Table
    {
        /// <summary>
        /// Label name section
        /// </summary>
        public string Name { get; set; }
    }
}
