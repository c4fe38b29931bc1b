using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Authorizer.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Authorizers")]
    public class Authorizer: Table
    {
        /// <summary>
        /// Gets or sets the institution.
        /// </summary>
        /// <value>
        /// The institution.
        /// </value>
        public long? InstitutionId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }
}
