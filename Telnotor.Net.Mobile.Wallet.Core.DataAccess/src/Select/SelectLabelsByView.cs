namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectLabelsByView.
    /// </summary>
    internal class SelectLabelsByView
    {
        /// <summary>
        /// Gets or sets the identifier label.
        /// </summary>
        /// <value>
        /// The identifier label.
        /// </value>
        public int IdLabel { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; set; }
    }
}
