namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectPropertiesOfControl.
    /// </summary>
    internal class SelectPropertiesOfControl
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName { get; set; }
        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string PropertyValue { get; set; }

        /// <summary>
        /// Gets or sets the owner object identifier.
        /// </summary>
        /// <value>
        /// The owner object identifier.
        /// </value>
        public string OwnerObjectId { get; set; }
    }
}
