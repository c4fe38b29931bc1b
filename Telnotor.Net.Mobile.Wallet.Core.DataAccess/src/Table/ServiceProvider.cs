using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// ServiceProvider.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("ServicesProviders")]
    public class ServiceProvider: Table
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }
}
