using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Tabla services types
    /// </summary>
    [Table("ServicesTypes")]
    public class ServicesTypes : Table
    {
        /// <summary>
        /// name of the service type
        /// </summary>
        public string Name { get; set; }
    }
}
