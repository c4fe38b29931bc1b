namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectInstitutionIdByProduct.
    /// </summary>
   internal class SelectInstitutionIdByProduct
    {
        /// <summary>
        /// Gets or sets the name of the authorizer.
        /// </summary>
        /// <value>
        /// The name of the authorizer.
        /// </value>
        public string AuthorizerName { get; set; }

        /// <summary>
        /// Gets or sets the Institution identifier.
        /// </summary>
        /// <value>
        /// The Institution identifier.
        /// </value>
        public string AuthorizerInstitutionId { get; set; }
    }
}
