using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Modelo OwnersUrls.
    /// </summary>
    [Table("OwnersUrls")]
    public class OwnersUrls : Table
    {
        /// <summary>
        /// Nombre de la URL.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Id del Owner.
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// URL.
        /// </summary>
        public string Url { get; set; }
    }
}
