using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Table.
    /// </summary>
    public abstract class Table
    {
        /// <summary>
        /// Gets or sets the temporal identifier.
        /// </summary>
        /// <value>
        /// The temporal identifier.
        /// </value>
        [PrimaryKey]
        public string Id { get; set; }
    }
}
