namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select
{
    /// <summary>
    /// SelectOptionsBySections.
    /// </summary>
    internal class SelectOptionsBySections
    {
        /// <summary>
        /// Gets or sets the identifier option.
        /// </summary>
        /// <value>
        /// The identifier option.
        /// </value>
        public int OptionId { get; set; }
        /// <summary>
        /// Gets or sets the name of the option.
        /// </summary>
        /// <value>
        /// The name of the option.
        /// </value>
        public string OptionName { get; set; }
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
        /// Gets or sets the identifier section.
        /// </summary>
        /// <value>
        /// The identifier section.
        /// </value>
        public int SectionId { get; set; }
        /// <summary>
        /// Gets or sets the name of the section.
        /// </summary>
        /// <value>
        /// The name of the section.
        /// </value>
        public string SectionName { get; set; }
    }
}
