using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersProductsOwnersAccountsTypesOwnersServicesServicesProvidersAgreementsAuthorizers")]
    public class OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer: Table
    {
        /// <summary>
        /// Gets or sets the owner product owner account type.
        /// </summary>
        /// <value>
        /// The owner product owner account type.
        /// </value>
        public int OwnerProductOwnerAccountType { get; set; }

        /// <summary>
        /// Gets or sets the owner service service provider agreement authorizer.
        /// </summary>
        /// <value>
        /// The owner service service provider agreement authorizer.
        /// </value>
        public int OwnerServiceServiceProviderAgreementAuthorizer { get; set; }
        /// <summary>
        /// Gets or sets the ManualOTP Property.
        /// </summary>
        /// <value>
        /// The ManualOTP Property.
        /// </value>
        public bool ManualOTP { get; set; }
    }
}
