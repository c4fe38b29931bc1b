using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// ControlProperty.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("ControlsProperties")]
    public class ControlProperty: Table
    {
        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public int Control { get; set; }

        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        /// <value>
        /// The property.
        /// </value>
        public int Property { get; set; }
    }
}
