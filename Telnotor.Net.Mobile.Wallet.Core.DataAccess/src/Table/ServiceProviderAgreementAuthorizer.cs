using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// ServiceProviderAgreementAuthorizer.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("ServicesProvidersAgreementsAuthorizers")]
    public class ServiceProviderAgreementAuthorizer: Table
    {
        /// <summary>
        /// Gets or sets the service provider.
        /// </summary>
        /// <value>
        /// The service provider.
        /// </value>
        public int ServiceProvider { get; set; }

        
        /// <summary>
        /// Gets or sets the service provider identifier.
        /// </summary>
        /// <value>
        /// The service provider identifier.
        /// </value>
        public string ServiceProviderId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the agreement.
        /// </summary>
        /// <value>
        /// The agreement.
        /// </value>
        public int? Agreement { get; set; }
        /// <summary>
        /// Gets or sets the authorizer.
        /// </summary>
        /// <value>
        /// The authorizer.
        /// </value>
        public int? Authorizer { get; set; }
    }
}
