using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// ServicesProviders table
    /// </summary>
    [Table("ServicesProviders")]
    public class ServicesProviders : Table
    {
        /// <summary>
        /// Service provider of the ServicesProviders
        /// </summary>
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Name of the service provider
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Agreement id
        /// </summary>
        public int? Agreement { get; set; }

        /// <summary>
        /// Owner label id
        /// </summary>
        public int? OwnerLabel { get; set; }

        /// <summary>
        /// Owner Icon
        /// </summary>
        public int? OwnerIcon { get; set; }

        /// <summary>
        /// Owner View
        /// </summary>
        public int? OwnerView { get; set; }

        /// <summary>
        /// Authorizer
        /// </summary>
        public int? Authorizer { get; set; }
    }
}
