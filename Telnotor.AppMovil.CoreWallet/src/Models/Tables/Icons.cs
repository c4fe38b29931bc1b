using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Icons Table
    /// </summary>
    [Table("Icons")]
    public class Icons : Table
    {
        /// <summary>
        /// Identifier icon
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Icon files
        /// </summary>
        public byte[] Icon { get; set; }
    }
}
