using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// Agreement.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("Agreements")]
    public class Agreement: Table
    {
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
        /// Gets or sets the authorizer.
        /// </summary>
        /// <value>
        /// The authorizer.
        /// </value>
        public int Authorizer { get; set; }
    }
}
