namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectOwnersObjectsControlsProperties.
    /// </summary>
    internal class SelectOwnersObjectsControlsProperties
    {
        /// <summary>
        /// Gets or sets the wallet.
        /// </summary>
        /// <value>
        /// The wallet.
        /// </value>
        public int Wallet { get; set; }
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public int Parent { get; set; }
        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public int Control { get; set; }
        /// <summary>
        /// Gets or sets the owner objects controls properties.
        /// </summary>
        /// <value>
        /// The owner objects controls properties.
        /// </value>
        public int IdOwnersObjectsControlsProperties { get; set; }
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
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string PropertyValue { get; set; }
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName { get; set; }
    }
}
