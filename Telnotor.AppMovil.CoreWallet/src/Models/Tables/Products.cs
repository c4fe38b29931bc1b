using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Products Table
    /// </summary>
    [Table("Products")]
    public class Products : Table
    {
        /// <summary>
        /// Text of products
        /// </summary>
        public string Name { get; set; }
    }
}
