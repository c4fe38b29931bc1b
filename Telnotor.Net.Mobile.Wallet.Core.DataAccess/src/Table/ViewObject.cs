using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// ViewObject.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("ViewObjects")]
    public class ViewObject: Table
    {
        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public int Control { get; set; }
    }
}
