namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectNotificationMessage.
    /// </summary>
    internal class SelectNotificationMessage
    {
        /// <summary>
        /// Gets or sets the message identifier.
        /// </summary>
        /// <value>
        /// The message identifier.
        /// </value>
        public int Message { get; set; }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the severity.
        /// </summary>
        /// <value>
        /// The severity.
        /// </value>
        public int Severity { get; set; }
        /// <summary>
        /// Gets or sets the component.
        /// </summary>
        /// <value>
        /// The component.
        /// </value>
        public int Component { get; set; }
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; set; }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public byte[] Icon { get; set; }
        /// <summary>
        /// Gets or sets the label visible.
        /// </summary>
        /// <value>
        /// The label visible.
        /// </value>
        public bool LabelVisible { get; set; }
        /// <summary>
        /// Gets or sets the icon visible.
        /// </summary>
        /// <value>
        /// The icon visible.
        /// </value>
        public bool IconVisible { get; set; }
    }
}
