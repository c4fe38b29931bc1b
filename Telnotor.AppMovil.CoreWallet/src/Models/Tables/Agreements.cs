using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Agreements table
    /// </summary>
    [Table("Agreements")]
    public class Agreements : Table
    {
        /// <summary>
        ///  Name of the the agreement
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///  NIT of the the agreement
        /// </summary>
        public int NIT { get; set; }

        /// <summary>
        ///  DV of the the agreement
        /// </summary>
        public int DV { get; set; }

        /// <summary>
        ///  Owner label table
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        ///  Authorizer table
        /// </summary>
        public int Authorizer { get; set; }
    }
}
