using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerServiceServiceProviderAgreementAuthorizer.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersServicesServicesProvidersAgreementsAuthorizers")]
    public class OwnerServiceServiceProviderAgreementAuthorizer: Table
    {
        /// <summary>
        /// Gets or sets the owner service.
        /// </summary>
        /// <value>
        /// The owner service.
        /// </value>
        public int OwnerService { get; set; }

        /// <summary>
        /// Gets or sets the service provider agreement authorizer.
        /// </summary>
        /// <value>
        /// The service provider agreement authorizer.
        /// </value>
        public int? ServiceProviderAgreementAuthorizer { get; set; }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public double? MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public double? MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the multiple.
        /// </summary>
        /// <value>
        /// The multiple.
        /// </value>
        public int? Multiple { get; set; }

        /// <summary>
        /// Gets or sets the total payment.
        /// </summary>
        /// <value>
        /// The total payment.
        /// </value>
        public bool TotalPayment { get; set; }
    }
}
