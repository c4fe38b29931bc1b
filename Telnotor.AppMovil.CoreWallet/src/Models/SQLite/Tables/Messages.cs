using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables
{
    /// <summary>
    /// Messages Table
    /// </summary>
    [Table("Messages")]
    public class Messages : Table
    {
        /// <summary>
        /// Code messages
        /// </summary>
        public string Code { get; set; }
    }
}
