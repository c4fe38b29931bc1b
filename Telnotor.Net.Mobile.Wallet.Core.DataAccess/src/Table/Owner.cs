using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Owner.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Owners")]
    public class Owner: Table
    {
        /// <summary>
        /// Gets or sets the code owner.
        /// </summary>
        /// <value>
        /// The code owner.
        /// </value>
        public string OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the nit.
        /// </summary>
        /// <value>
        /// The nit.
        /// </value>
        public int NIT { get; set; }

        /// <summary>
        /// Gets or sets the dv.
        /// </summary>
        /// <value>
        /// The dv.
        /// </value>
        public int DV { get; set; }

        /// <summary>
        /// Gets or sets the application key.
        /// </summary>
        /// <value>
        /// The application key.
        /// </value>
        public string ApplicationKey { get; set; }

        /// <summary>
        /// Gets or sets the session time out.
        /// </summary>
        /// <value>
        /// The session time out.
        /// </value>
        public string SessionTimeOut { get; set; }

        /// <summary>
        /// Gets or sets the transaction time out.
        /// </summary>
        /// <value>
        /// The transaction time out.
        /// </value>
        public string TransactionTimeOut { get; set; }
    }
}
