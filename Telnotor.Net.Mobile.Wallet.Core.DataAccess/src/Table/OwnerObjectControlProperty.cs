using SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerObjectControlProperty.
    /// </summary>
    /// <seealso cref="Table" />
    [global::SQLite.Table("OwnersObjectsControlsProperties")]
    public class OwnerObjectControlProperty: Table
    {
        /// <summary>
        /// Gets or sets the owner object.
        /// </summary>
        /// <value>
        /// The owner object.
        /// </value>
        public int OwnerObject { get; set; }

        /// <summary>
        /// Gets or sets the control property.
        /// </summary>
        /// <value>
        /// The control property.
        /// </value>
        public int ControlProperty { get; set; }
        
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public int Language { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }
    }
}
