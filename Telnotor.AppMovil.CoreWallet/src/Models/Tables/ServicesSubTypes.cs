using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Tabla ServicesSubTypes
    /// </summary>
    [Table("ServicesSubTypes")]
    public class ServicesSubTypes : Table
    {
        /// <summary>
        /// Table Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Table ServiceType
        /// </summary>
        public int ServiceType { get; set; }
        /// <summary>
        /// Table Order
        /// </summary>
        public int Order { get; set; }
    }
}
