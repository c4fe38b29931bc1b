namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectInstitutionIdByServicesProvider.
    /// </summary>
   internal class SelectInstitutionIdByServicesProvider
    {
        /// <summary>
        /// Gets or sets the Authorizer Institution identifier.
        /// </summary>
        /// <value>
        /// The Authorizer Institution identifier.
        /// </value>
        public string AuthorizerInstitutionId { get; set; }
    }
}
