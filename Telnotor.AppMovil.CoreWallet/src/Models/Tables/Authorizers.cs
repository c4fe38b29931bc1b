using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Authorizers table
    /// </summary>
    [Table("Authorizers")]
    public class Authorizers : Table
    {
        /// <summary>
        /// Institution Id of the institution
        /// </summary>
        public string InstitutionId { get; set; }

        /// <summary>
        /// Name of the authorizer
        /// </summary>
        public string Name { get; set; }
    }
}
